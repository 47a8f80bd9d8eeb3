// The engine's part of the game, and no more: the build list, loading build scene 0, stepping frames.
// A WAV file named as the argument is what the microphone hears, in talk mode (DALPetInfo.CanListen); it is
// fed as-is at the mic's own rate (10000 Hz), whatever its rate. Each line of standard input is typed into
// the debug console (Test_DAL) and run; the program stops at the end of input.
// PLAYERPREFS_FILE, when unset, is set to playerprefs.json in the current directory, so the next launch
// opens the scene SaveGameInfor saved.
using com.ootii.Cameras;
using DAL;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

static class Program
{
    static string s_scene = string.Empty;
    static GLMicController.StatusEnum s_mic;

    static void Main(string[] args)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")))
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetFullPath("playerprefs.json"));
        }
        SceneManager.AddScene("Scene_Load", () => Bar().AddComponent<LoadSceneScript>().LoadingProgressBar = s_bar);
        SceneManager.AddScene("Scene_Loading", () => Bar().AddComponent<LoadingGameScene>().mLoadingProgressBar = s_bar);
        SceneManager.AddScene("LivingRoom_Scene", LivingRoom);
        DALPetInfo.CanListen = args.Length > 0;   // the switch the game's interface flips
        SceneManager.LoadScene(0);
        while (SceneManager.GetActiveScene().buildIndex < 2 && Time.time < 30)
        {
            Frame();
        }
        Run(1);
        if (args.Length > 0)
        {
            AudioClip wav = AudioClip.LoadWav(File.ReadAllBytes(args[0]), args[0]);
            float[] samples = new float[wav.samples];
            wav.GetData(samples, 0);
            Console.WriteLine("wav: " + wav.samples + " samples at " + wav.frequency + " Hz, heard at the mic's rate");
            Microphone.Feed(samples);
            Run(wav.samples / 10000f + 5);
        }
        GUI.Press("Close");   // the mic's debug panel, so the console's answer is all that is drawn
        Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            GUI.Type(line);
            GUI.Press("run");
            Host.Step();
            Console.WriteLine("> " + line + "\n" + (GUI.Shown.FirstOrDefault() ?? "(no answer)"));
            Run(3);   // time for a scene load the command started
        }
    }

    // Scenes 0 and 1: one object holding the loading bar and the script that fills it.
    static UISlider s_bar;
    static GameObject Bar()
    {
        s_bar = new GameObject("LoadingProgressBar").AddComponent<UISlider>();
        return s_bar.gameObject;
    }

    static void LivingRoom()
    {
        new GameObject("Console").AddComponent<Test_DAL>();   // first, so its field and label come first in a GUI pass
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject ui = new GameObject("UI Root Camera") { tag = "UICamera" };
        ui.AddComponent<Camera>();
        ui.AddComponent<UICamera>();
        CameraController rig = new GameObject("CameraRig").AddComponent<CameraController>();
        GameObject girl = new GameObject("Girl");
        girl.AddComponent<GLAniController>();
        girl.AddComponent<NavMeshAgent>();
        girl.AddComponent<Rigidbody>();
        GirlMove move = girl.AddComponent<GirlMove>();
        move._camera = rig;
        move._tobedroom_position = Point("ToBedRoom", -4);
        move._todinnerroom_position = Point("ToDiningRoom", -3);
        move._todressroom_position = Point("ToCloakRoom", -2);
        move._tocleanroom_position = Point("ToCleanRoom", -1);
        move._tofoodroom_position = Point("ToPickFood", 1);
        move._tooutdoor_position = Point("ToOutDoor", 2);
        move._tohallwaydoor_position = Point("ToHallWay", 3);
        new GameObject("Mic").AddComponent<GLMicController>();
        new GameObject("Input").AddComponent<GLIptController>();
        new GameObject("Status").AddComponent<StatusController>();
        new GameObject("CoinsLabel").AddComponent<UILabel>().gameObject.AddComponent<NowCoinsCountUpdater>();
        new GameObject("SaveGameInfor").AddComponent<SaveGameInfor>();
    }

    static Transform Point(string name, float x)
    {
        Transform t = new GameObject(name).transform;
        t.position = new Vector3(x, 0, 5);
        return t;
    }

    static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--)
        {
            Frame();
        }
    }

    // One frame, then what changed: the active scene, the loading bar (every 20 frames), the mic's status.
    static void Frame()
    {
        Host.Step();
        string at = "[" + Time.time.ToString("0.00") + "s] ";
        if (SceneManager.GetActiveScene().name != s_scene)
        {
            Console.WriteLine(at + "scene " + (s_scene = SceneManager.GetActiveScene().name));
        }
        if (s_bar && Time.frameCount % 20 == 0)
        {
            Console.WriteLine(at + "loading " + s_bar.value.ToString("0.00"));
        }
        GLMicController mic = UnityEngine.Object.FindObjectOfType<GLMicController>();
        if (mic && mic._Status != s_mic)
        {
            Console.WriteLine(at + "mic " + s_mic + " -> " + (s_mic = mic._Status));
        }
    }
}
