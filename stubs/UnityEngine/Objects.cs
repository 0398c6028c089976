// A stand-in for the Unity engine: game objects, components and the frame loop that the host runs.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class GameObject {
        public string name;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A method that no component has is skipped in silence here, while Unity's SendMessage by
        /// default logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value) {
            foreach (Component c in components) {
                c.Call(methodName, value);
            }
        }

        /// <summary>
        /// Matches the exact name only; Unity's Find also reads a name containing '/' as a path
        /// through the hierarchy and skips inactive objects.
        /// </summary>
        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }
    }

    public class Component {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

        internal void Call(string methodName, object value) {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public void Rotate(Vector3 axis, float angle) {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(Vector3 translation) {
            localPosition = localPosition + localRotation * translation;
        }
    }

    public class Collider : Component {
    }

    // What the host needs: the running scene, what it reported, and one call that runs a frame.
    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();
        public static List<string> events = new List<string>();
        public static string levelToLoad;
        public static bool quit;

        public static void Frame() {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
                b.started = true;
                b.Call("Start", null);
            }
            foreach (MonoBehaviour b in behaviours) {
                b.Call("Update", null);
            }
            Input.touches = new Touch[0];
            Input.keys.Clear();
        }
    }
}
