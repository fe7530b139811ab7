// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts, the example and the tests call, and Scene, the frame loop that Unity runs around them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Copies a prefab GameObject with its components as "name(Clone)" into the scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, the rotation argument is ignored and children
            // are not copied, while Unity also clones a component passed directly and copies the
            // whole hierarchy.
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once in this stub, while Unity finishes destroying it
            // after the current frame's updates.
            var gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            Scene.objects.Remove(gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Scene.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            return Scene.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public new string name => gameObject.name;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Enumerating a Transform gives its children, as in Unity.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Transform parent;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public IEnumerator GetEnumerator()
        {
            return Scene.objects.Select(o => o.transform).Where(t => t.parent == this).ToList().GetEnumerator();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Writes to the console here, while Unity sends the message to its log as Debug.Log does.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        /// <summary>Runs the routine up to its first yield at once; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) { Scene.Resume(new Scene.Coroutine { owner = this, routine = routine }); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scene.invokes.Add(new Scene.Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName) { Scene.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }

        internal void Call(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    /// <summary>The host's frame loop: Start once, Update, due invokes, then coroutines.</summary>
    public static class Scene
    {
        internal class Invocation { public MonoBehaviour owner; public string methodName; public float due, repeatRate; }
        internal class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public int frame; public float until; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static int frame;

        /// <summary>Empties the scene, its invokes, coroutines and PlayerPrefs, and sets Time back to 0.</summary>
        public static void Clear()
        {
            objects.Clear(); invokes.Clear(); coroutines.Clear(); started.Clear(); PlayerPrefs.values.Clear();
            Time.time = 0f; Time.deltaTime = 0f; frame = 0;
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var scripts = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => started.Add(s))) script.Call("Start");
            foreach (var script in scripts.Where(s => !s.gameObject.destroyed)) script.Call("Update");
            foreach (var invocation in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Contains(invocation)) continue;
                if (invocation.repeatRate > 0f) invocation.due += invocation.repeatRate; else invokes.Remove(invocation);
                if (!invocation.owner.gameObject.destroyed) invocation.owner.Call(invocation.methodName);
            }
            foreach (var coroutine in coroutines.Where(c => !c.owner.gameObject.destroyed).ToList())
            {
                bool ready = coroutine.routine.Current is WaitUntil until ? until.predicate() : coroutine.frame < frame && Time.time >= coroutine.until;
                if (ready) { coroutines.Remove(coroutine); Resume(coroutine); }
            }
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
        }

        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return;
            coroutine.frame = frame;
            coroutine.until = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0f);
            coroutines.Add(coroutine);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Scene.Clear empties them, while Unity's PlayerPrefs are
        /// saved between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) { return values.TryGetValue(key, out var value) ? value : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        /// <summary>The upper bound is excluded, as in Unity's int overload.</summary>
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Gives an all-zero quaternion here, while Unity's identity has w set to 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}

namespace UnityEngine.UI
{
    // SpecialAbilityButton imports this namespace and uses none of it; a type makes it exist.
    internal class Button : MonoBehaviour
    {
    }
}
