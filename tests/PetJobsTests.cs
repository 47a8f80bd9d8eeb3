/*
 * Exercises the pet-side game code: a GLAniController building the girl model and playing each
 * clip group with its sound, touch spots and hotspots reacting to taps, the idle clip following
 * PlayerPrefs status values, the microphone cycle from listening to recording to playback, the
 * voice changer, hint bubbles, the fade overlay and an upgrade countdown. Each test loads a scene
 * through TestBase, adds components to new GameObjects, and advances the host with Host.Step or
 * Host.Run before asserting on clip names, active flags and label text. The static helpers map
 * world points to screen points, build cameras, collider boxes and hidden objects, and poll the
 * host until a condition holds.
 */
using DAL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mic = GLMicController.StatusEnum;

public class PetJobsTests : TestBase
{
    /// <summary>
    /// The idle clip is picked at random among these three, so tests check membership with Contains
    /// and never expect one fixed name.
    /// </summary>
    static readonly string[] Idles = { "f02_idle_00", "f02_wink_00", "f02_nod_01" };

    // Screen point of a world point seen by a camera at the origin's x/y (100 px per unit).
    static Vector2 At(float x, float y)
    {
        // Worked example: At(2, 0) gives (560, 640) and At(-2, 0) gives (160, 640), so a tap at
        // that point reaches the box placed at that x/y.
        return new Vector2(x * 100 + 360, y * 100 + 640);
    }

    /// <summary>
    /// The tag string also names the GameObject; TouchingThePet puts MainCamera at z -10 and
    /// UICamera at z -50, so the button at z -49.3 sits just in front of the UI camera.
    /// </summary>
    static Camera Cam(string tag, float z)
    {
        Camera cam = Add<Camera>(tag);
        cam.tag = tag;
        cam.transform.position = new Vector3(0, 0, z);
        return cam;
    }

    /// <summary>
    /// The layer name decides which ray sees the box: LightGirl for the body spot, GUI2D for face
    /// and hotspots, UI for the blocking button.
    /// </summary>
    static GameObject Box(string name, string layer, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<BoxCollider>();
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Defaults to inactive so a test can assert that a tap switched the object on; Light is made
    /// active so its tap can be seen switching it off.
    /// </summary>
    static GameObject Hidden(string name, bool active = false)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    static bool StepUntil(Func<bool> done, float seconds = 3)
    {
        // At most seconds × 60 steps, so 180 for the default of 3; done runs before every step, so
        // a lambda with side effects (as in TalkingBack) runs on each frame.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Host.Step();
        }
        // done is checked once more after the loop, so a condition first reached on the last step
        // still counts as success.
        return done();
    }

    [Fact]
    public void PetModelAndAnimations()
    {
        LoadScene("LivingRoom_Scene");
        GLAniController ani = Add<GLAniController>("Girl");
        Host.Step(2);
        Transform t = ani.transform;
        // The controller builds exactly two children: the f02 model holding HeadPosition, and
        // PelvisRoot.
        Assert.Equal(2, t.childCount);
        Assert.NotNull(t.Find("f02/HeadPosition"));
        Assert.NotNull(t.Find("PelvisRoot"));
        // Nothing active: the type's first item (dress101, f02_13) loads, shown black.
        Assert.Equal(Color.black, t.Find("f02/Body").GetComponent<SkinnedMeshRenderer>().material.color);
        // The active top item is read when a controller is created, so the key is set before
        // adding Girl2; with dress102 worn the body shows white instead of black.
        PlayerPrefs.SetString("PetItem_Active_T_top", "dress102");
        GLAniController worn = Add<GLAniController>("Girl2");
        Host.Step(2);
        Assert.Equal(Color.white, worn.transform.Find("f02/Body").GetComponent<SkinnedMeshRenderer>().material.color);

        Assert.Equal(new[] { "f02_hungry_00", "f02_hungry_01" }, ani._WantEatAniNames);
        Assert.Equal("f02_talk_00", ani._SpeakAniName);
        Animation anim = ani.GetComponent<Animation>();
        AudioSource src = ani.GetComponent<AudioSource>();
        // Calls one start method, then checks that the clip playing is an allowed one and equals
        // m_currentAniClip. With sound true it looks up "c/" plus the clip name, and the source
        // must be playing exactly when that lookup found a clip, so a missing audio file expects
        // silence rather than failure.
        void Plays(Action call, bool sound, params string[] clips)
        {
            call();
            Assert.Contains(anim.playingClip, clips);
            Assert.Equal(anim.playingClip, ani.m_currentAniClip);
            AudioClip wav = sound ? ResourceMgr.GetAudioById("c/" + anim.playingClip) : null;
            Assert.Equal(wav != null, src.isPlaying);
            if (wav != null)
            {
                Assert.Same(wav, src.clip);
            }
        }
        Plays(ani.MStartIdleAnimation, true, Idles);
        Plays(ani.MStartIdleWavingAnimation, true, "f02_wave_00", "f02_wave_01");
        // Waving counts as an interactive animation, unlike the plain idle played just before it.
        Assert.True(ani.IsInteractiveAnimationPlaying());
        Plays(ani.MStartIdleWantEat, false, "f02_hungry_00", "f02_hungry_01");
        Plays(ani.MStartIdleWantSleep, false, "f02_yawn_00", "f02_yawn_01");
        Plays(ani.MStartIdleNotHappy, true, "f02_embar_00", "f02_embar_01");
        Plays(ani.MStartIdleContinueClick, false, "f02_damage_25_p");
        Plays(ani.MStartTouchFaceAniamtion, false, "f02_kiss_00");
        // The random pool is cut to one clip and one sound name so MStartRandomAni has a single
        // possible result.
        ani._RandomAniAll = new[] { new AnimationClip { name = "f02_wave_00" } };
        ani._RandomAniAllSound = new[] { "f02_wave_00" };
        Plays(() => ani.MStartRandomAni(), true, "f02_wave_00");
        Plays(ani.MSitDownSofa, false, "sitdown");
        Plays(ani.MSitSofaIdle, false, "f02_sit_00", "f02_sit_01");
        Plays(ani.MMoveIdle, false, "f02_walk_00");
        Plays(ani.ToSleep, true, "f02_liedown_05", "f02_liedown_01");
        Plays(ani.ToAwake, true, "f02_liedown_04", "f02_liedown_00");
        // While PetInfo_Sleeping is 1, the idle call plays a lying-down clip instead and no sound
        // may play.
        PlayerPrefs.SetInt("PetInfo_Sleeping", 1);
        Plays(ani.MStartIdleAnimation, false, "f02_liedown_05", "f02_liedown_01");
    }

    [Fact]
    public void TouchingThePet()
    {
        LoadScene("LivingRoom_Scene");
        Cam("MainCamera", -10);
        Cam("UICamera", -50);
        GLAniController ani = Add<GLAniController>("Girl");
        Add<GLIptController>("Input");
        // The body spot carries its own clip and sound; the sound name keeps the "c/" prefix, and
        // the AudioSource clip is expected to be named without it.
        TouchSpot body = Box("Body", "LightGirl", 0, 0).AddComponent<TouchSpot>();
        body._AniNames = new[] { "f02_shy_00" };
        body._SoundNames = new[] { "c/f02_wink_00" };
        Box("Face", "GUI2D", 2, 0).AddComponent<TouchSpotFace>();
        // gift and game start hidden and light starts shown, so each later assert detects the
        // change its hotspot makes.
        GameObject gift = Hidden("GiftPanel"), light = Hidden("Light", true), game = Hidden("BoxGame");
        Box("Gift", "GUI2D", -2, 0).AddComponent<TouchGift>()._GiftPanel = gift;
        Box("Lamp", "GUI2D", 0, 2).AddComponent<LightHotSpot>()._Light = light;
        Box("BoxHotSpot", "GUI2D", 0, -2).AddComponent<BoxGameShow>()._BoxGame = game;
        // A UI button over the gift, just in front of the UI camera.
        GameObject button = Box("Button", "UI", -2, 0, -49.3f);
        // One frame lets the controller start an idle clip before any touch arrives.
        Host.Step();
        Animation anim = ani.GetComponent<Animation>();
        Assert.Contains(anim.playingClip, Idles);

        Tap(At(0, 0));
        Assert.Equal("f02_shy_00", anim.playingClip);
        Assert.Equal("f02_wink_00", ani.GetComponent<AudioSource>().clip.name);
        // The second tap on the body still plays shy; the third plays the damage clip, the
        // reaction to repeated clicks.
        Tap(At(0, 0));
        Assert.Equal("f02_shy_00", anim.playingClip);
        Tap(At(0, 0));
        Assert.Equal("f02_damage_25_p", anim.playingClip);
        Tap(At(2, 0));
        Assert.Equal("f02_kiss_00", anim.playingClip);

        // The UI button covers the gift point and blocks this tap; once it is hidden, the same tap
        // opens the gift panel.
        Tap(At(-2, 0));
        Assert.False(gift.activeSelf);
        button.SetActive(false);
        Tap(At(-2, 0));
        Assert.True(gift.activeSelf);
        Tap(At(0, 2));
        Assert.False(light.activeSelf);
        Tap(At(0, -2));
        Assert.True(game.activeSelf);
        // After 1.1 seconds with no touch the pet is back on an idle clip.
        Host.Run(1.1f);
        Assert.Contains(anim.playingClip, Idles);

        // A drag from the face onto the body strokes the body.
        Input.SetTouches(Finger(At(2, 0), TouchPhase.Began));
        Host.Step();
        Input.SetTouches(Finger(At(0, 0), TouchPhase.Moved));
        Host.Step();
        Assert.Equal("f02_shy_00", anim.playingClip);
    }

    [Fact]
    public void BedroomTagWrapsOnShortLists()
    {
        LoadScene("BedRoom_Scene");
        GLAniController ani = null;
        // The sleep clip is chosen per controller, so new controllers are made until one lies on
        // f02_liedown_01, at most 20 tries; the following assert fails if none ever does.
        for (int i = 0; i < 20 && ani?.m_currentAniClip != "f02_liedown_01"; i++)
        {
            ani = Add<GLAniController>("Girl" + i);
            Host.Step(2);
            ani.ToSleep();
        }
        Assert.Equal("f02_liedown_01", ani.m_currentAniClip);
        // Even in that lying state the repeated-click reaction plays the damage clip.
        ani.MStartIdleContinueClick();
        Assert.Equal("f02_damage_25_p", ani.m_currentAniClip);
    }

    [Fact]
    public void IdleClipFollowsStatus()
    {
        LoadScene("LivingRoom_Scene");
        GLAniController ani = Add<GLAniController>("Girl");
        Add<GLIptController>("Input");
        Add<StatusController>("Status");
        Host.Step(2);
        // Rows show the order of checks: with all three at 20 hunger wins, then sleep, then
        // happiness, and at 30 each the plain idle set plays, so every threshold lies between 20
        // and 30.
        var cases = new (float hunger, float sleep, float happy, string[] clips)[]
        {
            (20, 20, 20, new[] { "f02_hungry_00", "f02_hungry_01" }),
            (30, 20, 20, new[] { "f02_yawn_00", "f02_yawn_01" }),
            (30, 30, 20, new[] { "f02_embar_00", "f02_embar_01" }),
            (30, 30, 30, Idles),
        };
        foreach (var c in cases)
        {
            PlayerPrefs.SetFloat("PetStatus_S_hunger", c.hunger);
            PlayerPrefs.SetFloat("PetStatus_S_sleep", c.sleep);
            PlayerPrefs.SetFloat("PetStatus_S_happy", c.happy);
            // MStopAll and one frame make the controller pick a fresh idle clip, which reads the
            // status values just written.
            ani.MStopAll();
            Host.Step();
            Assert.Contains(ani.GetComponent<Animation>().playingClip, c.clips);
        }
    }

    [Fact]
    public void TalkingBack()
    {
        // CanListen is set before the scene loads so the mic controller starts listening at all.
        DALPetInfo.CanListen = true;
        LoadScene("LivingRoom_Scene");
        GLAniController ani = Add<GLAniController>("Girl");
        GLMicController mic = Add<GLMicController>("Mic");
        Add<GLIptController>("Input");
        Assert.True(StepUntil(() => mic._Status == Mic.LISTEN));
        // Half a second of silence passes before the loud input.
        Host.Run(0.5f);
        // 10000 samples at amplitude 0.5 are loud enough to switch the mic from LISTEN to RECORD,
        // and the pet plays its listening clip meanwhile.
        Microphone.Feed(Enumerable.Repeat(0.5f, 10000).ToArray());
        Assert.True(StepUntil(() => mic._Status == Mic.RECORD));
        Assert.Equal("f02_listen_00", ani.GetComponent<Animation>().playingClip);
        Assert.True(StepUntil(() => mic._Status == Mic.PLAY));
        Assert.True(mic.GetComponent<AudioSource>().isPlaying);
        // While PLAY lasts, every frame must show the talk clip, and mouth keeps the peak
        // _TalkValNormal; polling ends when the mic returns to LISTEN.
        float mouth = 0;
        Assert.True(StepUntil(() =>
        {
            if (mic._Status == Mic.PLAY)
            {
                Assert.Equal("f02_talk_00", ani.m_currentAniClip);
                mouth = Math.Max(mouth, mic._TalkValNormal);
            }
            return mic._Status == Mic.LISTEN;
        }));
        Assert.True(mouth > 0.5f);
        // The microphone keeps recording after playback so the next phrase can be heard.
        Assert.True(Microphone.IsRecording(null));

        Host.Step();
        // The debug GUI shows the 15-second record limit with the state, and the start threshold
        // with four decimals.
        Assert.Contains(GUI.Shown, s => s.Contains("_Max_Rec_Sec: 15 , LISTEN"));
        Assert.Contains("_RecStaThre=0.0500", GUI.Shown);
        // StartRecord forces RECORD at once, and Close leaves no GUI lines after two frames.
        GUI.Press("StartRecord");
        Host.Step();
        Assert.Equal(Mic.RECORD, mic._Status);
        GUI.Press("Close");
        Host.Step(2);
        Assert.Empty(GUI.Shown);
    }

    [Fact]
    public void VoiceChanger()
    {
        float[] d = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        // With 10000 as the second argument the call returns 8 and rewrites the array in place:
        // indices 0 to 3 and 9 keep their values, indices 4 to 7 take the next sample's value, and
        // index 8 keeps 8.
        Assert.Equal(8, GLSoundChanger.ChangeVoice(d, 10000));
        Assert.Equal(new float[] { 0, 1, 2, 3, 5, 6, 7, 8, 8, 9 }, d);
    }

    [Fact]
    public void HintBubbles()
    {
        LoadScene("LivingRoom_Scene");
        Cam("MainCamera", -10);
        Cam("UICamera", 0).gameObject.AddComponent<UICamera>();
        // Builds the Girl/f02/HeadPosition chain at (1, 2, 0) that the bubbles are placed next to.
        Transform head = new GameObject("HeadPosition").transform;
        head.parent = new GameObject("f02").transform;
        head.parent.parent = new GameObject("Girl").transform;
        head.position = new Vector3(1, 2, 0);
        TipBombBoxScirpt tips = Add<TipBombBoxScirpt>("Tips");
        GameObject[] panels = new GameObject[4];
        // Each bubble needs a sprite, a scale tween and an alpha tween fading to 0; the fade
        // starts disabled so the test can see when it is turned on.
        for (int i = 0; i < 4; i++)
        {
            panels[i] = Hidden("Bubble" + i);
            panels[i].AddComponent<UISprite>();
            panels[i].AddComponent<TweenScale>();
            TweenAlpha fade = panels[i].AddComponent<TweenAlpha>();
            fade.to = 0;
            fade.enabled = false;
        }
        tips._panel_obj_calen = panels[0];
        tips._panel_obj_beau = panels[1];
        tips._panel_obj_sleep = panels[2];
        tips._panel_obj_eat = panels[3];
        Host.Run(0.3f);

        tips.PanelShowClean();
        Assert.True(panels[0].activeSelf);
        // The bubble sits at the head offset by (0.3, 0.2, 0.1).
        Assert.Equal(new Vector3(1.3f, 2.2f, 0.1f), panels[0].transform.position);
        tips.PanelShowEat();
        Assert.True(panels[3].activeSelf);
        // Only one bubble shows at a time: the eat bubble replaces the clean bubble.
        Assert.False(panels[0].activeSelf);
        // The fade starts between 4.9 and 5.1 seconds after the bubble appears, and alpha then
        // drops below 1.
        Host.Run(4.9f);
        Assert.False(panels[3].GetComponent<TweenAlpha>().enabled);
        Host.Run(0.2f);
        Assert.True(panels[3].GetComponent<TweenAlpha>().enabled);
        Assert.True(panels[3].GetComponent<UISprite>().alpha < 1);
        // A new request during the fade is refused; five seconds later the clean bubble shows
        // again.
        tips.PanelShowClean();
        Assert.False(panels[0].activeSelf);
        Host.Run(5);
        tips.PanelShowClean();
        Assert.True(panels[0].activeSelf);
    }

    [Fact]
    public void FadeOverlay()
    {
        LoadScene("LivingRoom_Scene");
        FadeIn fade = Add<FadeIn>("Fade");
        fade.canvas = Hidden("Canvas");
        fade.loadImg = fade.canvas.AddComponent<Image>();
        fade.tipsLabel = new GameObject("Tip").AddComponent<Text>();
        fade.tips = new[] { "a", "b", "c" };
        // Tip changes are spaced by timeTransParaTwiceSec, so at 0 the label changes within a few
        // frames; AutoDestroy false keeps the overlay for the second fade.
        fade.timeTransParaTwiceSec = 0;
        fade.AutoDestroy = false;
        Host.Step();
        fade.StartFadeIn(1);
        Assert.True(fade.canvas.activeSelf);
        Assert.Equal(1, fade.loadImg.color.a);
        var seen = new HashSet<string>();
        for (int i = 0; i < 30; i++)
        {
            Host.Step();
            seen.Add(fade.tipsLabel.text);
        }
        // Thirty frames into a one-second fade alpha must be near 0.5, so the assert holds only
        // when each step is about a sixtieth of a second.
        Assert.InRange(fade.loadImg.color.a, 0.45f, 0.55f);
        Assert.True(seen.Count > 1);
        // 0.6 seconds later the fade is complete: alpha is 0 and the canvas is hidden.
        Host.Run(0.6f);
        Assert.Equal(0, fade.loadImg.color.a);
        Assert.False(fade.canvas.activeSelf);

        // The scene fade also starts opaque but hides the tip label.
        fade.SceneFadeIn(0.5f);
        Assert.True(fade.canvas.activeSelf);
        Assert.False(fade.tipsLabel.gameObject.activeSelf);
        Assert.Equal(1, fade.loadImg.color.a);
        Host.Run(0.6f);
        Assert.False(fade.canvas.activeSelf);
    }

    [Fact]
    public void UpgradeCountdown()
    {
        LoadScene("LivingRoom_Scene");
        TestUpgradeFur Counter(int total)
        {
            TestUpgradeFur fur = Add<TestUpgradeFur>("Count");
            // Each counter gets its own UpgradePanel parent so hiding one panel leaves the other.
            fur.transform.parent = new GameObject("UpgradePanel").transform;
            fur.CountTotal = total;
            fur.L_TimeCountShow = Add<UILabel>("Label");
            fur.P_TimeProgressBar = Add<UIProgressBar>("Bar");
            fur.UpgradeEffect = Add<ParticleSystem>("Effect");
            return fur;
        }
        TestUpgradeFur small = Counter(3), big = Counter(3662);
        Host.Step();
        small.StartCount();
        big.StartCount();
        Host.Run(1.1f);
        // 3662 seconds minus one elapsed leaves 3661 = 3600 + 60 + 1, shown as hours, minutes and
        // seconds; the small counter has 2 left and its bar at 1/3 elapsed.
        Assert.Equal("1小时1分1秒", big.L_TimeCountShow.text);
        Assert.Equal("2秒", small.L_TimeCountShow.text);
        Assert.Equal(1f / 3, small.P_TimeProgressBar.value, 4);
        Host.Run(1);
        Assert.Equal("1秒", small.L_TimeCountShow.text);
        Assert.Equal(2f / 3, small.P_TimeProgressBar.value, 4);
        Assert.False(small.UpgradeEffect.isPlaying);
        // At zero the effect plays and the small counter's panel is hidden, while the big counter
        // keeps running.
        Host.Run(1);
        Assert.True(small.UpgradeEffect.isPlaying);
        Assert.False(small.transform.parent.gameObject.activeSelf);
        Assert.True(big.transform.parent.gameObject.activeSelf);
    }
}
