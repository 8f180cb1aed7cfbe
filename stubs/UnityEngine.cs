// Stand-in for the Unity engine: only the members that src/ and the host call. No rendering;
// physics is a velocity that forces change (mass 1), moved by the host.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    // Rotation math is handed on to System.Numerics.
    public struct Quaternion
    {
        internal N.Quaternion q;

        public static Quaternion Inverse(Quaternion a) => new Quaternion { q = N.Quaternion.Inverse(a.q) };

        public static Vector3 operator *(Quaternion a, Vector3 v) {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 here, so every frame lasts the same; in Unity it is the time the last frame
        /// took, and the fixed step only inside FixedUpdate.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape, P }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    // The host sets what Input answers for one frame.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouse0Down;

        /// <summary>
        /// An axis the host did not set gives 0 here, where Unity throws for an axis name not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse0Down;
    }

    public class GameObject
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject() {
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value) => activeSelf = value;

        // Calls the method of that name, private ones included, on each script of this object.
        public void SendMessage(string methodName, object value = null) {
            // A name that no script defines is skipped silently here, where Unity by default logs
            // an error for a message with no receiver.
            foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToArray()) {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion { q = N.Quaternion.Identity };

        // Euler angles in degrees (z, then x, then y), added about the object's own axes.
        public void Rotate(float xAngle, float yAngle, float zAngle) {
            float d = System.MathF.PI / 180;
            rotation.q = N.Quaternion.Normalize(rotation.q * N.Quaternion.CreateFromYawPitchRoll(yAngle * d, xAngle * d, zAngle * d));
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity = velocity + force * Time.deltaTime;
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
    }

    public class Collider : Component
    {
        // The box that the host tests for overlaps, centred on the object.
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
