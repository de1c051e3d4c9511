// Stand-in for the Unity engine, which can't run here: only the members that src/ and the start
// call, doing their work in plain C#. No renderer, physics or audio is behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        internal N.Quaternion value;

        // Degrees (0 to 360), applied z, then x, then y.
        public Vector3 eulerAngles
        {
            get
            {
                var (x, y, z, w) = (value.X, value.Y, value.Z, value.W);
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
                    Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                    Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
            }
            set => this.value = N.Quaternion.CreateFromYawPitchRoll(Radians(value.y), Radians(value.x), Radians(value.z));
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.value);
            return new Vector3(v.X, v.Y, v.Z);
        }

        static float Radians(float degrees) => degrees * MathF.PI / 180;
        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
    }

    public record struct Color(float r, float g, float b, float a = 1);

    public class Material
    {
        public Color color;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Calls a method by name, private ones included, as the engine's messages do.
        internal void Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class MonoBehaviour : Component
    {
        readonly List<(float time, string methodName)> invokes = new();

        public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

        // Stand-in only: the host sends this each frame, as the engine runs the invokes that are due.
        public void RunInvokes()
        {
            foreach (var invoke in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(invoke);
                Call(invoke.methodName, null);
            }
        }
    }

    public class GameObject
    {
        public string name;
        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components)
                component.Call(methodName, value);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Quaternion rotation = new Quaternion { eulerAngles = new Vector3(0, 0, 0) };

        public Vector3 eulerAngles => rotation.eulerAngles;

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += rotation * translation;

        // Turns about the object's own axes.
        public void Rotate(Vector3 eulers) => rotation.value *= new Quaternion { eulerAngles = eulers }.value;

        // Points the object's z axis at the target, keeping the world's y axis up.
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation.value = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), 0);
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioSource : Component
    {
        // There is no sound here: playing prints the source's name.
        public void Play() => Console.WriteLine("sound " + name);
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        // Stand-in only: the keys that the host holds down this frame.
        public static readonly HashSet<KeyCode> held = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Time
    {
        // Set by the host: the frame length, and the game time that it adds each frame.
        public static float deltaTime, time;
    }

    // Saved whole numbers, one name=value a line in PlayerPrefs.txt in the working directory.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> Load()
        {
            var prefs = new Dictionary<string, int>();
            foreach (var line in File.Exists("PlayerPrefs.txt") ? File.ReadLines("PlayerPrefs.txt") : [])
            {
                var parts = line.Split('=');
                if (parts.Length == 2 && int.TryParse(parts[1], out int value))
                    prefs[parts[0].Trim()] = value;
            }
            return prefs;
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static int GetInt(string key) => Load().GetValueOrDefault(key);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the scene asked for, which the host loads after the frame.
        public static string loading;

        public static void LoadScene(string sceneName) => loading = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
    }
}
