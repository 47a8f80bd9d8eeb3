using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine (Host.Reset) and fresh game singletons, with its scene loaded by name.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected TestBase()
    {
        Host.Reset();
        typeof(Test_DAL).GetField("s_singleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>Adds the scenes to the build list in order and loads the first; build runs on load.</summary>
    protected static void LoadScene(string name, Action build = null, params string[] others)
    {
        SceneManager.AddScene(name, build ?? (() => { }));
        foreach (string other in others)
        {
            SceneManager.AddScene(other, () => { });
        }
        SceneManager.LoadScene(name);
    }

    protected static T Add<T>(string name, params Type[] more) where T : Component
    {
        GameObject go = new GameObject(name);
        foreach (Type t in more)
        {
            go.AddComponent(t);
        }
        return go.AddComponent<T>();
    }

    protected static Touch Finger(Vector2 position, TouchPhase phase)
    {
        return new Touch { position = position, phase = phase };
    }

    /// <summary>A tap: Began then Ended at the same screen point, one frame each.</summary>
    protected static void Tap(Vector2 position)
    {
        Input.SetTouches(Finger(position, TouchPhase.Began));
        Host.Step();
        Input.SetTouches(Finger(position, TouchPhase.Ended));
        Host.Step();
    }
}
