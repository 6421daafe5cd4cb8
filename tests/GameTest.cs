using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh world with empty PlayerPrefs and the example's scenes.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(Host.PrefsFile);
        Restart();
    }

    /// <summary>A new run of the game: everything but PlayerPrefs is forgotten.</summary>
    protected static void Restart()
    {
        Host.NewWorld();
        Scenes.Register();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static void Hold(KeyCode key, int frames)
    {
        Host.Press(key);
        Host.Step(frames);
        Host.Release(key);
    }

    protected static void Tap(KeyCode key) => Hold(key, 1);

    /// <summary>Steps until the condition holds, at most the given frames.</summary>
    protected static void StepUntil(System.Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Host.Step();
    }

    protected static float X(Component c) => c.transform.position.x;
    protected static float Y(Component c) => c.transform.position.y;

    /// <summary>The tutorial with more objects in it.</summary>
    protected static Player_Origin TutorialWith(System.Action more)
    {
        Host.AddScene("tutorial", () =>
        {
            Scenes.Tutorial();
            more();
        });
        return Tutorial();
    }

    /// <summary>Loads the tutorial and lets it settle on the ground.</summary>
    protected static Player_Origin Tutorial()
    {
        Host.Load("tutorial");
        Host.Step(5);
        return Find<Player_Origin>();
    }
}
