// Not Unity API: the handle by which the host program (play/, and the tests through it) does the
// Unity player's part: registers the scenes it builds, loads the first, runs frames with a fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// This is Unity's default fixed time step, and Engine calls FixedUpdate once per frame.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static readonly List<string> Errors = new List<string>();

        public static void RegisterScene(string name, Action build) { Engine.s_Scenes[name] = build; }
        public static void RegisterPrefab(string path, Action<GameObject> build) { Engine.s_Prefabs[path] = build; }
        public static string ActiveScene { get { return Engine.s_ActiveScene; } }

        // A root object of the scene being built: the scene's objects are blanks whose missing
        // children and components are made when the code asks for them.
        public static GameObject SceneObject(string name) { return Engine.Blank(name, null).gameObject; }
        public static GameObject SceneObject(string name, Transform parent) { return Engine.Blank(name, parent).gameObject; }

        public static void LoadScene(string name) { Engine.LoadScene(name); }

        public static void Frame() { Engine.Frame(FrameTime); }
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += FrameTime) Engine.Frame(FrameTime);
        }

        public static void Seed(int seed) { Random.s_Rng = new System.Random(seed); }

        // A key of the device (the back key is Escape) goes down in the next frame.
        public static void PressKey(KeyCode key) { Input.s_Key = key; Input.s_KeyFrame = Engine.s_Frame + 1; }

        // Back to nothing, for a fresh start in the same process (tests).
        public static void Reset()
        {
            Engine.Reset();
            Resources.Clear();
            Errors.Clear();
            Seed(1);
        }
    }
}
