// Stand-in for the Unity player's part: scenes come from registered builders instead of scene
// files, and the caller steps frames and presses keys. Not Unity's code.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The file PlayerPrefs live in; read again on next use.</summary>
        public static string PrefsFile
        {
            get => PlayerPrefs.file;
            set
            {
                PlayerPrefs.file = value;
                PlayerPrefs.Reload();
            }
        }

        /// <summary>The scene being played.</summary>
        public static string Scene => World.scene;

        /// <summary>Whether the game has quit: Application.Quit was called and its frame has ended.</summary>
        public static bool QuitCalled => World.quit;

        /// <summary>Registers what a scene holds; the builder runs at each load of that name.</summary>
        public static void AddScene(string name, Action build) => World.builders[name] = build;

        /// <summary>Loads the first scene at once.</summary>
        public static void Load(string name) => World.LoadNow(name);

        /// <summary>Runs frames of 0.02 s until the count is done or the game quits.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !World.quit; i++) World.Frame();
        }

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.pressed.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>Keeps an object out of every scene as a prefab asset: no messages, never found.</summary>
        public static void MakeAsset(GameObject prefab) => prefab.asset = true;

        /// <summary>Names a user layer, as Unity's project settings do.</summary>
        public static void NameLayer(int layer, string name) => LayerMask.names[layer] = name;

        /// <summary>Sets the display's modes.</summary>
        public static void SetDisplayModes(params Resolution[] modes) => Screen.modes = modes;

        /// <summary>Forgets every object, scene, key and setting; PlayerPrefs are read again from the file.</summary>
        public static void NewWorld()
        {
            World.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            Input.Reset();
            LayerMask.Reset();
            Screen.Reset();
            PlayerPrefs.Reload();
            Random.source = new System.Random(0);
        }
    }
}
