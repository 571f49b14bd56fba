// Stand-in for Unity's built-in components: no rendering, sound or physics engine; Animation,
// Renderer, Camera, Collider and ParticleSystem keep the state the game sets and reads (clip names,
// isPlaying for the clip's length, the clip's events sent as it plays, sortingOrder, screen <-> world as a
// plain orthographic projection),
// and Physics.Raycast tests a ray against the box colliders' bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1f;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> m_Queue = new List<AnimationState>();
        AnimationState m_Playing;
        public bool playAutomatically = true;
        public AnimationClip clip;

        public AnimationState this[string name] { get { return State(name); } }

        // The scene's Animation held its clips; on a blank one, a clip asked by name is a blank clip.
        AnimationState State(string name)
        {
            if (name == null) return null;
            if (!m_States.TryGetValue(name, out AnimationState s) && gameObject.m_Placeholder)
                AddClip(new AnimationClip { name = name }, name);
            return m_States.TryGetValue(name, out s) ? s : null;
        }

        public void AddClip(AnimationClip c, string newName) { if (c != null) m_States[newName] = new AnimationState { clip = c, name = newName }; }
        public AnimationClip GetClip(string name) { return m_States.TryGetValue(name, out AnimationState s) ? s.clip : null; }

        public bool isPlaying { get { return m_Playing != null; } }
        public bool IsPlaying(string name) { return m_Playing != null && m_Playing.name == name; }

        public bool Play() { return clip != null && Play(clip.name ?? string.Empty); }
        public bool Play(string name)
        {
            AnimationState s = State(name);
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            m_Queue.Clear();
            s.time = 0f;
            m_Playing = s;
            m_StartFrame = Engine.s_Frame;
            return true;
        }
        int m_StartFrame;

        public void PlayQueued(string name)
        {
            AnimationState s = State(name);
            if (s == null) return;
            if (m_Playing == null) Play(name); else m_Queue.Add(s);
        }

        public void Stop() { m_Playing = null; m_Queue.Clear(); }
        public void Stop(string name) { if (m_Playing != null && m_Playing.name == name) Stop(); }
        public void Rewind() { if (m_Playing != null) m_Playing.time = 0f; }

        void Update()
        {
            if (m_Playing == null || m_StartFrame == Engine.s_Frame) return;
            AnimationState playing = m_Playing;
            float from = playing.time;
            playing.time += Time.deltaTime * playing.speed;
            bool end = playing.time >= playing.length;
            foreach (AnimationEvent evt in playing.clip.events)
                if (evt.time >= from && (evt.time < playing.time || end)) gameObject.SendMessage(evt.functionName, SendMessageOptions.DontRequireReceiver);
            if (m_Playing != playing || !end) return;
            m_Playing = null;
            if (m_Queue.Count > 0) { AnimationState next = m_Queue[0]; Play(next.name); }
        }
    }

    /// <summary>
    /// Evaluate ignores time and the curve holds no keys, so every curve gives 0 here, while a
    /// Unity curve interpolates between its keys.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        // a blank curve holds no keys; Unity evaluates that to 0
        public float Evaluate(float time) { return 0f; }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled = true;
        public int sortingOrder;
        public Material material { get { return m_Material ?? (m_Material = new Material { name = name }); } set { m_Material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float startDelay;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            // The world box scales size by the absolute lossy scale but ignores rotation, so a
            // rotated box keeps its unrotated extent, while Unity's bounds enclose the rotated
            // box.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); }
        }
        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                    if (((Camera)o).CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Every camera is treated as an unrotated orthographic one. With orthographicSize 5 on a
        /// 1920x1080 screen, a point 5 units right of the camera maps to x = 5 / 8.89 * 960 + 960 =
        /// 1500; Unity also applies the camera's rotation and perspective.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (orthographicSize * Aspect) * Screen.width / 2f + Screen.width / 2f,
                               (p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / (Screen.width / 2f) * orthographicSize * Aspect + c.x,
                               (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize + c.y, s.z + c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 0f));
            return new Ray(p, Vector3.forward);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class LayerMask
    {
        // Unity's built-in layers; the game names "UI".
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Object o in Engine.FindAll(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Hit(ray, c.bounds, out float d) && d <= maxDistance && d < hit.distance)
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hit.collider != null;
        }

        // the slab test of a ray against an axis-aligned box
        static bool Hit(Ray r, Bounds b, out float dist)
        {
            float tmin = 0f, tmax = float.MaxValue;
            float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            dist = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            // A ray whose origin lies inside the box hits it at distance 0 here, while Unity's
            // Physics.Raycast does not report colliders that contain the origin.
            dist = tmin;
            return true;
        }
    }
}
