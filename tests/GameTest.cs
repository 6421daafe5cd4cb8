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
        Host.NewWorld();
        Scenes.Register();
    }

    protected static void Hold(KeyCode key, int frames)
    {
        Host.Press(key);
        Host.Step(frames);
        Host.Release(key);
    }
}
