/*
 * Drives room scenes, the level-up map, AR photo mode, the resource test scene and small UI parts
 * end to end. Scenes are built inside the LoadScene callback: World lays out a camera, a UI
 * camera, a floor collider, a seat with move and sit points, a camera rig, the pet, a bedroom
 * door, a hidden UI button and the guide panel, and stores the parts the tests read into fields.
 * Those fields are set only once LoadScene runs the callback, so tests read them afterwards. Tests
 * then tap or drag screen points made by Scr, advance the host, and check pet position, clip
 * names, PlayerPrefs-backed flags and the active scene.
 */
using System.Reflection;
using com.ootii.Cameras;
using DAL;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldJobsTests : TestBase
{
    /// <summary>
    /// Shared between the build callbacks and the assertions; xUnit creates a new class instance
    /// for each test, so they start empty every time.
    /// </summary>
    GameObject pet, guide, ui;
    Transform sit, door;
    CameraController rig;
    CamerControl ar;
    PetTouchControl touch;

    /// <summary>
    /// 100 px per unit around (360, 640): Scr(2, 1) is (560, 740), the point where the floor tap
    /// and the hidden UI button sit.
    /// </summary>
    static Vector2 Scr(float x, float y) { return new Vector2(x * 100 + 360, y * 100 + 640); }

    /// <summary>
    /// Positions match within 0.01 units; the message prints both vectors on failure.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got); }

    static Transform At(string name, Transform parent, Vector3 pos, string layer = null, params Type[] more)
    {
        GameObject go = new GameObject(name, more);
        // The parent is set before the position, so pos is a world position even under a rotated
        // parent.
        go.transform.parent = parent;
        go.transform.position = pos;
        if (layer != null) { go.layer = LayerMask.NameToLayer(layer); }
        return go.transform;
    }

    /// <summary>
    /// OPenScene is the default layer, used for the walkable floor and the seat; the UI button
    /// passes UI instead.
    /// </summary>
    static BoxCollider Box(string name, Transform parent, Vector3 pos, Vector3 size, string layer = "OPenScene")
    {
        BoxCollider box = At(name, parent, pos, layer, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// Without moved the touch goes straight from Began at from to Ended at to, one frame each;
    /// with moved a Moved frame at to comes between.
    /// </summary>
    static void Swipe(Vector2 from, Vector2 to, bool moved = false)
    {
        Input.SetTouches(Finger(from, TouchPhase.Began));
        Host.Step();
        if (moved) { Input.SetTouches(Finger(to, TouchPhase.Moved)); Host.Step(); }
        Input.SetTouches(Finger(to, TouchPhase.Ended));
        Host.Step();
    }

    // Camera at z -10 looking along +z; the floor faces it at z -0.5, the seat box in front of it.
    void World(string scene, bool outdoor, params Type[] petParts)
    {
        // BedRoom_Scene is added to the build list as a second scene so scene changes in the tests
        // have a target.
        LoadScene(scene, () =>
        {
            At("Main Camera", null, new Vector3(0, 0, -10), null, typeof(Camera)).gameObject.tag = "MainCamera";
            At("UI Root", null, new Vector3(0, 0, -10), "UI", typeof(Camera), typeof(UICamera));
            Box("floor", null, Vector3.zero, new Vector3(20, 20, 1));
            Transform set = outdoor ? At("chairSet", null, Vector3.zero) : null;
            // Outdoors the chair set turns 90° about y, so the sit point's yaw differs from 0 and
            // the Outdoors test can check the pet turns to match it.
            if (outdoor) { set.rotation = Quaternion.Euler(0, 90, 0); }
            Transform seat = Box(outdoor ? "chair" : "sofa", set, new Vector3(-2, 4, -1), Vector3.one).transform;
            // Move and sit points hang under the sofa indoors but under the chair set outdoors,
            // and their names differ by room as well.
            Transform holder = outdoor ? set : seat;
            At(outdoor ? "MovePosition" : "MovePoint", holder, new Vector3(-2, 0.1f, -2));
            sit = At(outdoor ? "SitPosition" : "SitPoint", holder, new Vector3(-2, 0.5f, -1.5f));
            rig = At("CameraRig", null, Vector3.zero, null, typeof(CameraController)).GetComponent<CameraController>();
            // The pet always gets a NavMeshAgent and a Rigidbody ahead of the given parts.
            pet = At("girl", null, new Vector3(0, 0.1f, -0.5f), null, petParts.Prepend(typeof(Rigidbody)).Prepend(typeof(NavMeshAgent)).ToArray()).gameObject;
            door = At("bedroom door", null, new Vector3(4, 0.1f, -3));
            // The UI button covers the floor tap point; it starts hidden and is shown only to
            // check that it blocks the tap.
            ui = Box("ui button", null, new Vector3(2, 1, 0), Vector3.one, "UI").gameObject;
            ui.SetActive(false);
            guide = new GameObject("hand");
            PanelGuide panel = Add<PanelGuide>("PanelGuide");
            panel._guide = guide.transform;
            panel._guidetransform = pet.transform;
        }, "BedRoom_Scene");
    }

    GirlMove Indoor()
    {
        World("LivingRoom_Scene", false, typeof(GLAniController), typeof(GirlMove));
        GirlMove girl = pet.GetComponent<GirlMove>();
        // The mover needs the rig and the door, so both are assigned right after the scene is
        // built.
        girl._camera = rig;
        girl._tobedroom_position = door;
        return girl;
    }

    [Fact]
    public void WalkingIndoors()
    {
        GirlMove girl = Indoor();
        Animation anim = pet.GetComponent<Animation>();
        Host.Step();
        // The hand guide shows at start and hides once the pet starts walking.
        Assert.True(guide.activeSelf);

        Tap(Scr(2, 1));
        Host.Step(5);
        Assert.Equal("f02_walk_00", anim.playingClip);
        Assert.False(guide.activeSelf);
        Host.Run(0.7f);
        // The pet ends at x 2 from the tap, keeping its height 0.1 and depth -0.5.
        Near(new Vector3(2, 0.1f, -0.5f), pet.transform.position);
        Assert.Contains(anim.playingClip, new[] { "f02_idle_00", "f02_wink_00", "f02_nod_01" });
        // After a move, asking for the move guide again keeps the hand hidden.
        PanelGuide.instace.ShowGuideMove();
        Assert.False(guide.activeSelf);

        // A tap on the sofa walks the pet to the sit point, plays sitdown and sets the sofa flag;
        // a second later a sitting idle plays.
        Tap(Scr(-2, 4));
        Host.Run(2.3f);
        Near(sit.position, pet.transform.position);
        Assert.Equal("sitdown", anim.playingClip);
        Assert.True(DALPetInfo.IsSitSoFa());
        Host.Run(1);
        Assert.Contains(anim.playingClip, new[] { "f02_sit_00", "f02_sit_01" });

        // Leaving clears the sofa flag at once, but the scene switches only between 1.5 and 2
        // seconds later, and Last_Scene_Name then holds the room left.
        girl.SetGirlToOtherScene("BedRoom_Scene");
        Assert.False(DALPetInfo.IsSitSoFa());
        Host.Run(1.5f);
        Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
        Host.Run(0.5f);
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
        Assert.Equal("LivingRoom_Scene", SceneChangerBehaviourScript.Last_Scene_Name);
    }

    [Fact]
    public void WalkingIndoorsIgnoresDragsUiListeningAndGoesAtOnceWhenAsleep()
    {
        GirlMove girl = Indoor();
        Host.Step();
        // A drag of (15, 21) px, about 25.8 px long, is not a tap; the (15, 20) drag at the end,
        // exactly 25 px, is, so the limit lies between them.
        Swipe(Scr(2, 1), Scr(2, 1) + new Vector2(15, 21));
        Assert.False(DALPetInfo.IsMoving());
        // While the pet may listen, or while the UI button covers the point, a tap must not start
        // a move.
        DALPetInfo.CanListen = true;
        Tap(Scr(2, 1));
        Assert.False(DALPetInfo.IsMoving());
        DALPetInfo.CanListen = false;
        ui.SetActive(true);
        Tap(Scr(2, 1));
        Assert.False(DALPetInfo.IsMoving());
        ui.SetActive(false);
        Swipe(Scr(2, 1), Scr(2, 1) + new Vector2(15, 20));
        Assert.True(DALPetInfo.IsMoving());

        // When the pet is asleep the scene changes at once, without a walk.
        PlayerPrefs.SetInt("PetInfo_Sleeping", 1);
        girl.SetGirlToOtherScene("BedRoom_Scene");
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Outdoors()
    {
        World("OutDoor_Scene", true, typeof(GLAniControllerOutDoor), typeof(GirlMoveOutDoor));
        GirlMoveOutDoor girl = pet.GetComponent<GirlMoveOutDoor>();
        girl._camera = rig;
        Animation anim = pet.GetComponent<Animation>();
        DALPetStatus happy = DALPetStatus.GetStatusObj_Happy();
        Host.Step();
        Assert.Equal(2, pet.transform.childCount);
        Assert.True(pet.transform.Find("f02/HeadPosition") && pet.transform.Find("PelvisRoot"));
        CameraMotor follow = rig.GetMotor<CameraMotor>("Follow");
        // The follow motor's distance is 4 only after half a second, not on the first frame.
        Assert.NotEqual(4f, follow.Distance);
        Host.Run(0.5f);
        Assert.Equal(4f, follow.Distance);

        Tap(Scr(2, 1));
        Host.Step(5);
        Assert.Equal("f02_walk_00", anim.playingClip);
        // Happiness reads 82 once the walk begins and 84 after sitting on the chair.
        Assert.Equal(82f, happy.GetValue());
        Host.Run(0.7f);
        Near(new Vector3(2, 0.1f, -0.5f), pet.transform.position);
        Assert.Contains(anim.playingClip, new[] { "f02_idle_00", "f02_wink_00", "f02_embar_00", "f02_embar_01", "f02_nod_01" });

        Tap(Scr(-2, 4));
        Host.Run(2.3f);
        Near(sit.position, pet.transform.position);
        Assert.True(girl.IsMoveSifaChair);
        // The pet's yaw matches the sit point's, to one decimal.
        Assert.Equal(sit.eulerAngles.y, pet.transform.eulerAngles.y, 1);
        Assert.Equal("sitdown", anim.playingClip);
        Assert.Equal(84f, happy.GetValue());
        Host.Run(1);
        Assert.Contains(anim.playingClip, new[] { "f02_sit_00", "f02_sit_01" });
    }

    [Fact]
    public void LevelUpMap()
    {
        // With 300 experience and no new level up, the map expects items 1 to 3 unlocked and the
        // marker on item 3.
        PlayerPrefs.SetInt("PetExp_Exp", 300);
        UplevelController.NewLevelUp = false;
        LevelUp_UIController map = null;
        TweenPosition person = null;
        GameObject sound = null;
        UILabel min = null;
        LoadScene("Scene_LevelUp", () =>
        {
            Transform view = At("Scroll View", null, Vector3.zero, null, typeof(UIPanel));
            map = At("Grid", view, new Vector3(1, 0, 0), null, typeof(UICenterOnChild), typeof(LevelUp_UIController)).GetComponent<LevelUp_UIController>();
            for (int i = 1; i <= 5; i++)
            {
                // Five items at x = 2, 4, …, 10, each with a gift sprite and a label the
                // controller restyles.
                Transform item = At("LevelupunlockItems - " + i, map.transform, new Vector3(i * 2, 0, 0), null, typeof(UISprite), typeof(UIButton));
                At("gift - Sprite", item, item.position);
                At("Label", item, item.position, null, typeof(UILabel));
            }
            person = At("PersonMove", map.transform, Vector3.zero, null, typeof(TweenPosition)).GetComponent<TweenPosition>();
            person.enabled = false;
            // When the marker's tween ends it calls TweenMoveEnd on the map controller.
            person.onFinished.Add(new EventDelegate(map, "TweenMoveEnd"));
            map.PersonMove = person.gameObject;
            map._upgrade_spund = sound = new GameObject("upgrade sound");
            sound.SetActive(false);
            // Unlocked item labels take their color and effect color from this label.
            map.min_label = min = Add<UILabel>("min");
            min.color = new Color(0, 1, 0, 1);
            min.effectColor = new Color(1, 0, 0, 1);
        }, "Scene_LevelUpRewards");
        Transform Item(int i) { return map.transform.Find("LevelupunlockItems - " + i); }

        Host.Run(0.3f);
        Assert.Same(Item(3).gameObject, map.GetComponent<UICenterOnChild>().centeredObject);
        for (int i = 1; i <= 4; i++)
        {
            // Items up to 3 hide the gift, use the upgrade sprite and copy both label colors; item
            // 4 keeps the gift.
            Assert.Equal(i > 3, Item(i).Find("gift - Sprite").gameObject.activeSelf);
            Assert.Equal(i <= 3, Item(i).GetComponent<UISprite>().spriteName == "LevelButton-Upgrade");
            Assert.Equal(i <= 3, Item(i).Find("Label").GetComponent<UILabel>().color == min.color);
            Assert.Equal(i <= 3, Item(i).Find("Label").GetComponent<UILabel>().effectColor == min.effectColor);
        }
        // The marker rests 0.2 units above the item of the current level.
        Near(Item(3).position + new Vector3(0, 0.2f, 0), person.transform.position);
        Assert.False(sound.activeSelf);
        // Clicking an item opens the rewards scene at once.
        Item(5).gameObject.SendMessage("OnClick");
        Assert.Equal("Scene_LevelUpRewards", SceneManager.GetActiveScene().name);

        // With a new level up the marker starts on item 2 and the sound object is on; it tweens to
        // item 3 by about 1.1 seconds, and the rewards scene loads between 2.9 and 3.1 seconds.
        UplevelController.NewLevelUp = true;
        SceneManager.LoadScene("Scene_LevelUp");
        Host.Step();
        Near(Item(2).position + new Vector3(0, 0.2f, 0), person.transform.position);
        Assert.True(sound.activeSelf);
        Host.Run(0.3f);
        Assert.Same(Item(2).gameObject, map.GetComponent<UICenterOnChild>().centeredObject);
        Host.Run(0.8f);
        Near(Item(3).position + new Vector3(0, 0.2f, 0), person.transform.position);
        Host.Run(1.8f);
        Assert.Equal("Scene_LevelUp", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("Scene_LevelUpRewards", SceneManager.GetActiveScene().name);
    }

    Animation Ar(bool visited)
    {
        // 1 marks the AR scene as already visited, which keeps the info panel closed on load.
        PlayerPrefs.SetInt("Is_First_LoadAr", visited ? 1 : 0);
        LoadScene("Scene_AR", () =>
        {
            At("Main Camera", null, new Vector3(0, 0, -10), null, typeof(Camera)).gameObject.tag = "MainCamera";
            FadeIn fade = Add<FadeIn>("SleepSceneModifier");
            fade.canvas = new GameObject("canvas");
            fade.loadImg = Add<Image>("img");
            fade.tipsLabel = Add<Text>("tip");
            fade.tips = new[] { "tip" };
            pet = new GameObject("PetRoot");
            At("girl", pet.transform, Vector3.zero, null, typeof(GLAniController));
            Box("body", pet.transform, Vector3.zero, Vector3.one, "LightGirl").gameObject.AddComponent<TouchSpot>()._AniNames = new[] { "f02_shy_00" };
            ar = Add<CamerControl>("AR");
            ar.camera_texture = Add<MeshRenderer>("camera_texture");
            ar.panel_info = new GameObject("info");
            ar.panel_info.SetActive(false);
            ar.ObjMain = new GameObject("main");
            ar.ObjPhoto = new GameObject("photo");
            ar.ObjPhoto.SetActive(false);
            ar.texture_pothto = Add<UITexture>("preview");
            // The AR controller returns through this scene changer, to Last_Scene_Name.
            ar.scenechange = Add<SceneChangerBehaviourScript>("changer");
            touch = Add<PetTouchControl>("touch");
            touch.Obj_pet = pet;
            touch.button_pause = Add<UIButton>("pause", typeof(UISprite));
        }, "BedRoom_Scene");
        Host.Step();
        // The Animation is on the girl child, under PetRoot, not on the root.
        return pet.GetComponentInChildren<Animation>();
    }

    [Fact]
    public void ArPhotoMode()
    {
        // A unique temp folder is given through GALLERY_DIR so the saved photo can be found and
        // deleted afterwards.
        string gallery = Path.Combine(Path.GetTempPath(), "t-world-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("GALLERY_DIR", gallery);
        SceneChangerBehaviourScript.Last_Scene_Name = "BedRoom_Scene";
        Animation anim = Ar(false);
        // A first visit opens the info panel and stores 1 in the flag.
        Assert.True(ar.panel_info.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Is_First_LoadAr"));
        // Closing the info starts the camera feed from "Camera 0" within 0.6 seconds.
        ar.Info();
        Host.Run(0.6f);
        WebCamTexture feed = Assert.IsType<WebCamTexture>(ar.camera_texture.material.mainTexture);
        Assert.True(feed.isPlaying);
        Assert.Equal("Camera 0", feed.deviceName);

        Tap(Scr(0, 0));
        Assert.Equal("f02_shy_00", anim.playingClip);
        // A one-finger drag that starts on the pet moves it: one unit of screen drag moves it half
        // a unit.
        Swipe(Scr(0, 0), Scr(1, 0), true);
        Near(new Vector3(0.5f, 0, 0), pet.transform.position);
        // A drag away from the pet turns it: 100 px to the right turns the yaw by -50°, shown as
        // 310°.
        Swipe(Scr(-3, -3), Scr(-2, -3), true);
        Assert.Equal(310f, pet.transform.eulerAngles.y, 1);
        // Two fingers spreading from 120 to 220 px apart scale the pet above 1.03.
        Input.SetTouches(Finger(new Vector2(300, 640), TouchPhase.Began), Finger(new Vector2(420, 640), TouchPhase.Began));
        Host.Step();
        Input.SetTouches(Finger(new Vector2(250, 640), TouchPhase.Moved), Finger(new Vector2(470, 640), TouchPhase.Moved));
        Host.Step();
        Assert.True(pet.transform.localScale.x > 1.03f);
        // The first pause stops the animation and sets the button sprite; the second starts it
        // again.
        touch.PauseAnimation();
        Host.Step();
        Assert.False(anim.isPlaying);
        Assert.Equal("bofang", touch.button_pause.GetComponent<UISprite>().spriteName);
        touch.PauseAnimation();
        Host.Step();
        Assert.True(anim.isPlaying);
        // Reset puts the pet at (0, -3, -5).
        touch.ResetPOsition();
        Near(new Vector3(0, -3, -5), pet.transform.position);

        // Taking a photo hides the main UI and stops the feed; 1.1 seconds later the photo panel
        // shows a 720 by 1280 capture.
        ar.Photo();
        Assert.False(ar.ObjMain.activeSelf);
        Assert.False(feed.isPlaying);
        Host.Run(1.1f);
        Assert.True(ar.ObjPhoto.activeSelf);
        Texture shot = ar.texture_pothto.mainTexture;
        Assert.Equal((720, 1280), (shot.width, shot.height));
        // Share writes only to the console, so Console.Out is swapped for a StringWriter around
        // the call and put back.
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        ar.Share();
        Console.SetOut(stdout);
        Assert.Contains("Share to Friends", log.ToString());
        // Saving writes the file into the gallery folder and shows a popup whose message is that
        // path.
        ar.Save();
        Assert.Equal("Image Saved", MNPopup.LastShown.title);
        Assert.True(File.Exists(MNPopup.LastShown.message) && MNPopup.LastShown.message.StartsWith(gallery));
        // Closing the photo keeps is_animation as it was: true when playing, false when paused
        // before the photo.
        ar.CloseObjMain();
        Assert.True(touch.is_animation);
        touch.PauseAnimation();
        ar.Photo();
        Host.Run(1.1f);
        ar.CloseObjMain();
        Assert.False(touch.is_animation);
        ar.Back();
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
        // The gallery folder and the variable are removed so later tests start clean.
        Directory.Delete(gallery, true);
        Environment.SetEnvironmentVariable("GALLERY_DIR", null);
    }

    [Fact]
    public void ArInfoPanelBlocksButtonsAndSmallDragIsNoTap()
    {
        SceneChangerBehaviourScript.Last_Scene_Name = "BedRoom_Scene";
        // On a visited scene the info panel stays closed until Info opens it.
        Animation anim = Ar(true);
        Assert.False(ar.panel_info.activeSelf);
        ar.Info();
        // While the info panel is open, photo, back, reset and pause change nothing: the scene,
        // main UI, animation flag and pet position stay as they were.
        ar.Photo();
        ar.Back();
        touch.ResetPOsition();
        touch.PauseAnimation();
        Assert.True(ar.ObjMain.activeSelf && touch.is_animation);
        Assert.Equal("Scene_AR", SceneManager.GetActiveScene().name);
        Near(Vector3.zero, pet.transform.position);
        ar.Info();
        // A one-pixel drag with a Moved frame is not taken as a tap on the body.
        Swipe(Scr(0, 0), new Vector2(361, 640), true);
        Assert.NotEqual("f02_shy_00", anim.playingClip);
    }

    ActivedItemPrefabLoader Loader(string type, Transform parent = null)
    {
        ActivedItemPrefabLoader loader = At(type, parent, Vector3.zero, null, typeof(ActivedItemPrefabLoader)).GetComponent<ActivedItemPrefabLoader>();
        // The type id equals the object name, which the resource tests use when pressing through
        // items.
        loader.ItemTypeId = type;
        return loader;
    }

    [Fact]
    public void ResourceTestScene()
    {
        // Items are marked active before the scene loads, so the loaders pick them up on the first
        // frame.
        DALPetItem.GetObjById("dress102").Active();
        DALPetItem.GetObjById("pants101").Active();
        Test_ResourceMgr res = null;
        ActivedItemPrefabLoader top = null, pants = null;
        Transform rooms = null;
        LoadScene("Test_Resource", () =>
        {
            res = Add<Test_ResourceMgr>("Test");
            top = Loader("T_top");
            pants = Loader("T_pants");
            rooms = At("ScenesFbxHolder", null, Vector3.zero);
            // RoomA holds a dress loader and is hidden; RoomB is also hidden; both sit under
            // ScenesFbxHolder.
            Loader("T_dress", At("RoomA", rooms, Vector3.zero)).transform.parent.gameObject.SetActive(false);
            At("RoomB", rooms, Vector3.zero).gameObject.SetActive(false);
        });
        Host.Step();
        // The loader list is expected in the order pants then top.
        Assert.Equal(new[] { pants, top }, res.Loaders);
        Assert.Equal(("dress102", "pants101"), (top.LoadedItemId, pants.LoadedItemId));
        // The loaded item is the top loader's one child.
        Assert.Equal(1, top.transform.childCount);
        Assert.Contains("pants101 pants101 Item_pants101", GUI.Shown);
        // The first room under the holder is current even though it is hidden, and its loaders
        // become the furniture loaders.
        Assert.Equal("RoomA", res.currentSceneName);
        Assert.Equal("T_dress", res.FurnitureLoaders[0].ItemTypeId);

        // With the cloth UI hidden, ">" switches rooms: RoomB shows, RoomA hides, and RoomB has no
        // loaders.
        res.ShowClothUI = false;
        GUI.Press(">");
        Host.Step();
        Assert.Equal("RoomB", res.currentSceneName);
        Assert.Equal((false, true), (rooms.GetChild(0).gameObject.activeSelf, rooms.GetChild(1).gameObject.activeSelf));
        Assert.Empty(res.FurnitureLoaders);

        // With only the cloth UI, ">" moves the top to dress103, leaves pants on pants101 and also
        // marks skirt101 active.
        res.ShowSceneUI = false;
        res.ShowClothUI = true;
        GUI.Press(">");
        Host.Step();
        Assert.Equal(("dress103", "pants101"), (top.LoadedItemId, pants.LoadedItemId));
        Assert.True(DALPetItem.GetObjById("skirt101").IsActive());
        GUI.Press("On");
        Host.Step();
        Assert.True(DALPetItem.GetObjById("dress103").IsActive());
        // Off unloads both loaders and deactivates both items; On activates both again.
        GUI.Press("Off");
        Host.Step();
        Assert.False(top.IsLoaded || pants.IsLoaded || DALPetItem.GetObjById("dress103").IsActive() || DALPetItem.GetObjById("pants101").IsActive());
        GUI.Press("On");
        Host.Step();
        Assert.True(DALPetItem.GetObjById("dress103").IsActive() && DALPetItem.GetObjById("pants101").IsActive());
    }

    [Fact]
    public void ResourceTestWrapsItemsAndSurvivesMissingHolder()
    {
        DALPetItem.GetObjById("dress103").Active();
        Test_ResourceMgr res = null;
        ActivedItemPrefabLoader top = null;
        LoadScene("Test_Resource", () => { res = Add<Test_ResourceMgr>("Test"); top = Loader("T_top"); });
        Host.Step();
        // Without a ScenesFbxHolder the current room is "notFound".
        Assert.Equal("notFound", res.currentSceneName);
        Assert.Contains("dress103 f02_15 Item_dress103", GUI.Shown);
        // Stepping wraps: +1 from dress103 gives dress101, and -1 goes back to dress103.
        res.ChangeItem(top, 1);
        Assert.Equal("dress101", top.LoadedItemId);
        res.ChangeItem(top, -1);
        Assert.Equal("dress103", top.LoadedItemId);
    }

    [Fact]
    public void SmallUiParts()
    {
        LoadScene("UI");
        UIController ctl = Add<UIController>("ctl");
        GameObject panel = new GameObject("panel");
        // SetEnableOrDisable flips the panel, here from active to inactive; SetEnable called twice
        // leaves it active, so it does not flip.
        ctl.SetEnableOrDisable(panel);
        Assert.False(panel.activeSelf);
        ctl.SetEnable(panel);
        ctl.SetEnable(panel);
        Assert.True(panel.activeSelf);
        // The button sits under ButtonSprite2Normal, which copies its normal sprite into the
        // hover, pressed and disabled sprites.
        UIButton button = At("b", Add<ButtonSprite2Normal>("buttons").transform, Vector3.zero, null, typeof(UISprite), typeof(UIButton)).GetComponent<UIButton>();
        button.normalSprite = "btn";
        ScreenAnimation screen = Add<ScreenAnimation>("screen");
        screen._meshrender = Add<MeshRenderer>("tv");
        Texture a = new Texture2D(1, 1) { name = "a" }, b = new Texture2D(1, 1);
        screen._screene_texture = new[] { a, b };
        GUITest gui = Add<GUITest>("gui");
        gui.aTexture = a;
        LoadGoogleAnAlysic flurry = Add<LoadGoogleAnAlysic>("analytics");
        BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        // The private key is written through reflection before the first frame, when the analytics
        // object reads it.
        typeof(LoadGoogleAnAlysic).GetField("_androidApiKey", hidden).SetValue(flurry, "android-key");
        // Pressing the toggle labels turns on both GUITest toggles; the second label is the
        // texture's name.
        GUI.Press("A Toggle text");
        GUI.Press("a");
        Host.Step();
        Assert.Equal(("btn", "btn", "btn"), (button.hoverSprite, button.pressedSprite, button.disabledSprite));
        Assert.True((bool)typeof(GUITest).GetField("toggleTxt", hidden).GetValue(gui) && (bool)typeof(GUITest).GetField("toggleImg", hidden).GetValue(gui));
        Assert.Equal("android-key", Object.FindObjectOfType<Analytics.Flurry>().SessionKey);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Texture Shown() { return screen._meshrender.material.mainTexture; }
        // The screen shows nothing until between 1.9 and 2.1 seconds, then switches a, b, a every
        // two seconds.
        Host.Run(1.9f);
        Assert.Null(Shown());
        Host.Run(0.2f);
        Assert.Same(a, Shown());
        Host.Run(2);
        Assert.Same(b, Shown());
        Host.Run(2);
        Assert.Same(a, Shown());
        Assert.Equal("Localization.Get [easy]", Localization.Get("easy"));
    }
}
