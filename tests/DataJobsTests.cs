/*
 * Tests the pet data layer and the game scripts that use it by stepping the host frame by frame. A
 * debug console in a Boot scene is driven by typing commands into the GUI and pressing run, and
 * its output is read back as one string. Boot and Loading scenes check that progress bars reach 1
 * before the next scene becomes active. A PlayerPrefs file named through an environment variable
 * is expected to carry coins and the last scene across Host.Reset. Other tests build small scenes
 * by hand for the food shop, sleep refill, coin and experience displays, sleeping mask, eating,
 * worn items and the 0 to 100 status range.
 */
using DAL;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class DataJobsTests : TestBase
{
    /// <summary>
    /// Set by the scene build callbacks, so Fill can watch the bar after the scene is built.
    /// </summary>
    UISlider m_bar;
    /// <summary>
    /// Counts builds of the Boot scene; DebugConsole expects 3 after two reloads.
    /// </summary>
    int m_boots;

    void StartConsole()
    {
        // Boot holds the console and is followed by Home in the build list; one frame is stepped
        // before any command is typed.
        LoadScene("Boot", () => { m_boots++; Add<Test_DAL>("Console"); }, "Home");
        Host.Step();
    }

    static string Run(string cmd)
    {
        // Each command takes one frame, and the GUI's shown lines are joined with newlines.
        GUI.Type(cmd);
        GUI.Press("run");
        Host.Step();
        return string.Join("\n", GUI.Shown);
    }

    static float St(string id) => DALPetStatus.GetStatusObj(id).GetValue();
    /// <summary>
    /// Read straight from PlayerPrefs under "PetItem_Count_" plus the id.
    /// </summary>
    static int Owned(string id) => PlayerPrefs.GetInt("PetItem_Count_" + id);
    static DALPetItem Item(string id) => DALPetItem.GetObjById(id);

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Steps until the active scene changes; the bar's value after each frame.</summary>
    static List<float> Fill(UISlider bar)
    {
        string scene = SceneManager.GetActiveScene().name;
        List<float> seen = new List<float>();
        // The scene is checked before each step, so the last value is the bar on the frame the
        // scene changed, which the tests expect to be 1; at most 400 frames run.
        for (int i = 0; i < 400 && SceneManager.GetActiveScene().name == scene; i++)
        {
            Host.Step();
            seen.Add(bar.value);
        }
        return seen;
    }

    [Fact]
    public void DebugConsole()
    {
        StartConsole();
        // The help words, an empty line and an unknown word with a leading space all print the
        // command list.
        foreach (string c in new[] { "help", "list", "?", "", " x" })
        {
            Assert.Contains("list ? help M ex Pet ListItem BuyItem EatItem ActiveItem DASM USED LoadLevel", Run(c));
        }
        string m = Run("M");
        Assert.Contains("M ex ListItem BuyItem EatItem ActiveItem Pet DASM USED LoadLevel", m);
        Assert.Contains("cake102 type=F_cake", m);

        Assert.Equal("test Exception", Run("ex"));

        string pet = Run("Pet");
        Assert.Contains("sleeping False", pet);
        // A fresh pet is awake, with 500 coins, no experience, level 1 and hunger 80.
        Assert.Contains("coins 500\nexp 0\nlevel 1", pet);
        Assert.Contains("S_hunger 80", pet);
        // ListItem takes comma-separated ids and prints only those items.
        string list = Run("ListItem snack101,dress102");
        Assert.Contains("snack101 type=F_snack", list);
        Assert.Contains("dress102 type=T_top", list);
        Assert.DoesNotContain("dress101", list);

        Assert.Contains("bought snack101, owned 1", Run("BuyItem snack101"));
        // Eating the snack adds 10 to hunger, so 80 becomes 90.
        Assert.Contains("ate snack101, owned 0", Run("EatItem snack101"));
        Assert.Equal(90f, St("S_hunger"));
        Assert.Contains("activated dress102 as T_top", Run("ActiveItem dress102"));
        Assert.True(Item("dress102").IsActive());
        // Ten minutes take hunger from 90 to 85 at 0.5 a minute. Health at 99.5 here and at 49.95
        // after 1001 minutes in StatusesStayWithin0To100 both fit a start of 100 falling 0.05 a
        // minute.
        Assert.Contains("DecreaseAllStatusByMinutes 10", Run("DASM 10"));
        Assert.Equal(99.5f, St("S_Health"), 3);
        Assert.Equal(85f, St("S_hunger"), 3);
        Assert.Equal(77f, St("S_sleep"), 3);
        Assert.Equal(78f, St("S_happy"), 3);
        // USED takes a JSON object of status deltas, so 78 - 8 = 70.
        Run("USED {\"S_happy\":-8.0}");
        Assert.Equal(70f, St("S_happy"), 3);

        // Home is already active when Run returns, after the one frame it steps.
        Assert.Equal("<LoadLevel> [1]\n", Run("LoadLevel 1"));
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        // Reloading Boot leaves a single console; the bare LoadLevel below also rebuilds Boot,
        // making three builds in all.
        Run("LoadLevel 0");
        Host.Step();
        Assert.Single(Object.FindObjectsOfType<Test_DAL>());
        Run("LoadLevel");
        Assert.Equal(3, m_boots);
        // An index outside the build list returns the SceneManager error text.
        Assert.Contains("Scene index 7 is not in the build list", Run("LoadLevel 7"));

        // An unknown command is reported by its first word only.
        Assert.Equal("!not found cmd 'Foo'", Run("Foo bar"));
        foreach (string c in new[] { "BuyItem", "EatItem", "ActiveItem" })
        {
            Assert.Contains("not found item 'nope'", Run(c + " nope"));
        }
    }

    void Launch()
    {
        // Loading leads to LivingRoom_Scene, and BedRoom_Scene, which holds a SaveGameInfor, is
        // appended after it.
        LoadScene("Loading", () =>
        {
            m_bar = Add<UISlider>("Bar");
            m_bar.value = 0f;
            Add<LoadingGameScene>("Loader").mLoadingProgressBar = m_bar;
        }, "LivingRoom_Scene");
        SceneManager.AddScene("BedRoom_Scene", () => Add<SaveGameInfor>("Save"));
    }

    [Fact]
    public void GameStartAndLoading()
    {
        // The boot loader fills the bar from below 0.1 to 1 before Home becomes active.
        LoadScene("Boot", () => m_bar = Add<UISlider>("Bar"), "Home");
        Add<LoadSceneScript>("Loader").LoadingProgressBar = m_bar;
        List<float> seen = Fill(m_bar);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.True(seen[0] < 0.1f);
        Assert.Equal(1f, seen[^1]);

        // A temporary file is set as PLAYERPREFS_FILE for the reset runs below; finally clears the
        // variable and deletes the file.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        try
        {
            Host.Reset();
            // With the loading ad flag set, the load shows one interstitial.
            Commondata.is_loadingads_show = true;
            Launch();
            seen = Fill(m_bar);
            Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
            Assert.True(seen[0] < 0.1f);
            Assert.Equal(1f, seen[^1]);
            Assert.Equal(1, GoogleMobileAd.InterstitialsShown);
            // Visiting BedRoom_Scene and spending 100 coins sets up the state that the next launch
            // is expected to restore.
            SceneManager.LoadScene("BedRoom_Scene");
            Host.Step();
            DALPetExp.SubCoin(100);

            Host.Reset();
            Launch();
            Fill(m_bar);
            // After the reset, the launch lands in BedRoom_Scene with 500 - 100 = 400 coins.
            Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
            Assert.Equal(400, DALPetExp.GetCoinCount());
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
            File.Delete(file);
        }
    }

    static GameObject Page(GameObject view, string type, int index)
    {
        // A page named by its food type, with a Locked overlay whose label sits three levels down,
        // a background sprite and a LockFoodUI holding the page index.
        GameObject page = Child(view, type);
        page.AddComponent<UICenterOnClick>();
        GameObject locked = Child(page, "Locked");
        locked.AddComponent<UI2DSprite>();
        Child(Child(Child(locked, "1-Sprite-greenBG"), "2-Sprite-transparentBG"), "Label").AddComponent<UILabel>();
        Child(page, "UISlicedSprite_Background").AddComponent<UI2DSprite>();
        page.AddComponent<LockFoodUI>().index = index;
        return page;
    }

    [Fact]
    public void FoodShop()
    {
        LoadScene("Scene_PickFood");
        // 15 coins pay for one 10-coin snack but not a second one.
        PlayerPrefs.SetInt("PetExp_Coins", 15);
        PickFoodLoader food = Add<PickFoodLoader>("Food");
        food._FoodItemId = "snack101";
        food._UISprite_Food = Add<UISprite>("Sprite");
        food._UILabel_CostCoins = Add<UILabel>("Cost");
        food._UILabel_AddEatingDegree = Add<UILabel>("Gain");
        // The Hide object under ButtonGetFree is inactive after the first frame.
        GameObject hide = Child(Child(food.gameObject, "ButtonGetFree"), "Hide");
        Host.Step();
        Assert.Equal("snack101", food._UISprite_Food.spriteName);
        Assert.Equal("10", food._UILabel_CostCoins.text);
        Assert.Equal("+10%", food._UILabel_AddEatingDegree.text);
        Assert.False(hide.activeSelf);

        // A purchase leaves 15 - 10 = 5 coins, adds one to the owned count and spawns a BuyOne
        // clone; with 5 coins, the second Buy changes nothing.
        food.Buy();
        Assert.Equal(5, DALPetExp.GetCoinCount());
        Assert.Equal(1, Owned("snack101"));
        Assert.NotNull(food.transform.Find("BuyOne(Clone)"));
        food.Buy();
        Assert.Equal(5, DALPetExp.GetCoinCount());
        Assert.Equal(1, Owned("snack101"));
        // The free video path adds one snack without spending coins.
        food.FreeVedioGet();
        Assert.Equal(2, Owned("snack101"));
        Assert.Equal(5, DALPetExp.GetCoinCount());

        GameObject view = new GameObject("Scroll View");
        view.AddComponent<UIPanel>();
        UICenterOnChild center = view.AddComponent<UICenterOnChild>();
        Child(view, "Wrap").AddComponent<UIWrapContent>();
        GameObject snacks = Page(view, "F_snack", 0), cakes = Page(view, "F_cake", 1);
        // CurrentPage names the page to center on; 0.3 s later the cake page is centered and
        // locked at level 1, and the cover is hidden.
        DALPetInfo.CurrentPage = "F_cake";
        PickFood_CenterOnStart start = Add<PickFood_CenterOnStart>("Center");
        start._sprite_bg = new GameObject("Cover");
        Host.Run(0.3f);
        Assert.False(snacks.transform.Find("Locked").gameObject.activeSelf);
        Assert.True(cakes.transform.Find("Locked").gameObject.activeSelf);
        Assert.Equal("Unlocks at level 3", cakes.GetComponentInChildren<UILabel>().text);
        Assert.Equal(cakes, center.centeredObject);
        Assert.False(start._sprite_bg.activeSelf);
        // Clicking the slider recenters the view on its _target.
        PickFood_PageSlider slider = Add<PickFood_PageSlider>("Prev");
        slider._target = snacks.transform;
        slider.Click();
        Assert.Equal(snacks, center.centeredObject);
    }

    static FullSleepValue Refiller(float sleep)
    {
        // The stored sleep value is set before the panel is added, and the panel is judged after
        // one frame.
        PlayerPrefs.SetFloat("PetStatus_S_sleep", sleep);
        FullSleepValue f = Add<FullSleepValue>("FullSleep");
        f._obj_ads = new GameObject("Ads");
        f._obj_coin = new GameObject("Coin");
        f._sleep_full = Add<ParticleSystem>("Fx");
        Host.Step();
        return f;
    }

    [Fact]
    public void SleepRefill()
    {
        LoadScene("BedRoom_Scene");
        GLAniController pet = Add<GLAniController>("Pet");
        // A sleep value of 67 keeps the panel hidden and 66 shows it; with ads ready, the ad
        // option shows instead of the coin one.
        Assert.False(Refiller(67).gameObject.activeSelf);
        FullSleepValue f = Refiller(66);
        Assert.True(f.gameObject.activeSelf && f._obj_ads.activeSelf && !f._obj_coin.activeSelf);
        // The ad refill sets sleep to 100 at no coin cost, closes the panel, plays the particles
        // and starts the lie-down clip.
        f.ButtonFullSleepValue();
        Assert.Equal(100f, St("S_sleep"));
        Assert.Equal(500, DALPetExp.GetCoinCount());
        Assert.False(f.gameObject.activeSelf);
        Assert.True(f._sleep_full.isPlaying);
        Assert.StartsWith("f02_liedown_0", pet.m_currentAniClip);

        // When ads aren't ready, the coin refill costs 50, so 500 becomes 450.
        Advertisement.Ready = false;
        f = Refiller(50);
        Assert.True(f._obj_coin.activeSelf);
        f.ButtonFullSleepValue();
        Assert.Equal(100f, St("S_sleep"));
        Assert.Equal(450, DALPetExp.GetCoinCount());

        // With 49 coins, sleep, coins and the open panel all stay as they were.
        PlayerPrefs.SetInt("PetExp_Coins", 49);
        f = Refiller(50);
        f.ButtonFullSleepValue();
        Assert.Equal(50f, St("S_sleep"));
        Assert.Equal(49, DALPetExp.GetCoinCount());
        Assert.True(f.gameObject.activeSelf);
    }

    [Fact]
    public void CoinsAndExperienceDisplay()
    {
        LoadScene("LivingRoom_Scene");
        UILabel label = Add<NowCoinsCountUpdater>("Coins", typeof(UILabel)).GetComponent<UILabel>();
        Host.Step();
        Assert.Equal("500", label.text);
        DALPetExp.SubCoin(100);
        Host.Step();
        // One frame after spending 100 of 500 the label shows 480, and after sixty more frames it
        // shows 400.
        Assert.Equal("480", label.text);
        Host.Step(60);
        Assert.Equal("400", label.text);

        ExperienceProgressShow exp = Add<ExperienceProgressShow>("Exp");
        exp.ExpSlider = Add<UISlider>("Slider");
        exp.ExpOverlay = Add<UISprite>("Overlay");
        // The overlay's fill follows the slider's value, checked one frame after each change.
        exp.ExpSlider.value = 0.4f;
        Host.Step();
        Assert.Equal(0.4f, exp.ExpOverlay.fillAmount);
        exp.ExpSlider.value = 0.7f;
        Host.Step();
        Assert.Equal(0.7f, exp.ExpOverlay.fillAmount);
    }

    [Fact]
    public void MaskShownWhileAsleep()
    {
        LoadScene("BedRoom_Scene");
        PlayerPrefs.SetInt("PetInfo_Sleeping", 1);
        // The mask child is found by this exact name and follows the sleeping flag each time the
        // flag changes.
        GameObject mask = Child(Add<SleepingMask>("Mask").gameObject, "SleepingMask - Control - Simple Button");
        Host.Step();
        Assert.True(mask.activeSelf);
        PlayerPrefs.SetInt("PetInfo_Sleeping", 0);
        Host.Step();
        Assert.False(mask.activeSelf);
        PlayerPrefs.SetInt("PetInfo_Sleeping", 1);
        Host.Step();
        Assert.True(mask.activeSelf);
        // Only a change of the flag sets the mask.
        mask.SetActive(false);
        Host.Step();
        Assert.False(mask.activeSelf);
    }

    [Fact]
    public void EatingUsesOneOwnedFood()
    {
        // Eating with none owned changes neither the count nor hunger, and clothing can't be
        // eaten.
        DALPetItem snack = Item("snack101");
        Assert.Contains("no snack101 owned", snack.Eat());
        Assert.Equal(0, Owned("snack101"));
        Assert.Equal(80f, St("S_hunger"));
        Assert.Contains("can't be eaten", Item("dress101").Eat());
        // Two snacks, three meals: hunger goes 80 to 90 with one snack left, then to 100 with
        // none, and the third meal finds nothing to eat.
        snack.Buy();
        snack.Buy();
        snack.Eat();
        Assert.Equal(1, Owned("snack101"));
        Assert.Equal(90f, St("S_hunger"));
        snack.Eat();
        snack.Eat();
        Assert.Equal(0, Owned("snack101"));
        Assert.Equal(100f, St("S_hunger"));
    }

    [Fact]
    public void OneActiveItemPerType()
    {
        // Only one item per type stays active: dress103 replaces dress101, pants101 stays, and
        // deactivating the inactive dress101 leaves dress103 alone.
        Item("pants101").Active();
        Item("dress101").Active();
        Item("dress103").Active();
        Assert.False(Item("dress101").IsActive());
        Assert.True(Item("dress103").IsActive());
        Assert.True(Item("pants101").IsActive());
        Item("dress101").UnActive();
        Assert.True(Item("dress103").IsActive());
        Item("dress103").UnActive();
        Assert.False(Item("dress103").IsActive());
        Assert.True(Item("pants101").IsActive());
    }

    [Fact]
    public void StatusesStayWithin0To100()
    {
        StartConsole();
        // With no argument, DASM ages the pet by one minute, taking hunger from 80 to 79.5.
        Assert.Contains("DecreaseAllStatusByMinutes 1", Run("DASM"));
        Assert.Equal(79.5f, St("S_hunger"), 3);
        // After 1001 minutes, health reaches 100 - 1001 × 0.05 = 49.95, while hunger and sleep
        // stop at 0.
        Run("DASM 1000");
        Assert.Equal(49.95f, St("S_Health"), 3);
        Assert.Equal(0f, St("S_hunger"));
        Assert.Equal(0f, St("S_sleep"));
        // Adding 100 caps health at 100, the unknown key S_none is passed over, and happy stops at
        // 0 rather than going negative.
        Run("USED {\"S_Health\":100.0,\"S_none\":5.0}");
        Assert.Equal(100f, St("S_Health"));
        Run("USED {\"S_happy\":-5.0}");
        Assert.Equal(0f, St("S_happy"));
    }
}
