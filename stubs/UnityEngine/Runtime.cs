// Stand-in for Unity's static services the game reads (Time, Screen, Application, Input, Debug),
// coroutine yield types, attributes and SceneManager; the host sets what a device would.
using System;
using System.Collections;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_DeltaTime, s_Unscaled;
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Host.FrameTime; } }
        public static float realtimeSinceStartup { get { return s_Unscaled; } }
        public static int frameCount { get { return Engine.s_Frame; } }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 and settable here, while Unity reports the device's screen and lets
        /// no script set it.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static float dpi = 320f;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bm-data");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only logs the url; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
    }

    public enum KeyCode { Escape = 27 }

    // The finger of the player and the device's keys, as the host hands them on.
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static int s_DownFrame = -1, s_KeyFrame = -1;
        internal static KeyCode s_Key;
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownFrame == Engine.s_Frame; }
        public static bool GetKeyDown(KeyCode key) { return key == s_Key && s_KeyFrame == Engine.s_Frame; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>
        /// Errors and exceptions also go into Host.Errors, which the tests expect to stay empty;
        /// Unity only logs them.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine("Error: " + message); Host.Errors.Add(message?.ToString()); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); Host.Errors.Add(e.ToString()); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool m_Done, m_WaitEnd;
        internal int m_WaitFrame;
        internal float m_WaitTime = -1f;
        internal Coroutine m_WaitFor;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; m_Stack.Push(routine); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type type) { m_Type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.s_PendingScene = sceneName; }
    }
}

// Namespaces the scripts name in a `using` and take nothing from: a namespace reaches another
// assembly only through a type, hence one of each namespace's own types, empty.
namespace UnityEngine.UI { internal class Image { } }
namespace UnityEngine.EventSystems { internal class EventSystem { } }
