// A stand-in for the Unity engine: GUI elements, sound, screen, time, input, preferences and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public abstract class GUIElement : Behaviour {
        public bool HitTest(Vector2 screenPosition) { return GetScreenRect().Contains(screenPosition); }
        public abstract Rect GetScreenRect();
        protected Vector2 Origin() { return new Vector2(transform.localPosition.x * Screen.width, transform.localPosition.y * Screen.height); }
    }

    public class GUITexture : GUIElement {
        public Rect pixelInset;
        public override Rect GetScreenRect() {
            Vector2 o = Origin();
            return new Rect(o.x + pixelInset.x, o.y + pixelInset.y, pixelInset.width, pixelInset.height);
        }
    }

    // A line of text: a box of charWidth pixels a character and lineHeight high, hanging from its position.
    public class GUIText : GUIElement {
        public const float charWidth = 20, lineHeight = 40;
        public string text = "";
        public Color color = Color.white;
        public override Rect GetScreenRect() {
            Vector2 o = Origin();
            return new Rect(o.x, o.y - lineHeight, text.Length * charWidth, lineHeight);
        }
    }

    public class AudioClip {
        public string name;
    }

    public class AudioListener : Behaviour {
    }

    public class AudioSource : Behaviour {
        public void PlayOneShot(AudioClip clip) {
            // Records the clip only while some enabled AudioListener exists, and plays nothing;
            // Unity plays it either way, and without a listener it is simply not heard.
            if (Engine.objects.Any(o => o.GetComponent<AudioListener>() is AudioListener l && l.enabled)) {
                Engine.events.Add("sound " + clip.name);
            }
        }
    }

    public static class Screen {
        public static int width = 1280, height = 720;
    }

    public static class Time {
        /// <summary>
        /// Fixed here, so every frame lasts exactly 1/30 s; in Unity deltaTime is measured anew
        /// each frame.
        /// </summary>
        public static float deltaTime = 1 / 30f;
        public static float time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input {
        public static Touch[] touches = new Touch[0];
        public static List<KeyCode> keys = new List<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    // Kept in memory, read from file at first use and written back by Save.
    public static class PlayerPrefs {
        static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        public static string file {
            get { return path; }
            set { path = value; prefs = null; }
        }

        static Dictionary<string, string> Prefs() {
            return prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static string GetString(string key) { return Prefs().TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Prefs()[key] = value; }
        public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void Save() { File.WriteAllLines(path, Prefs().Select(p => p.Key + "\t" + p.Value)); }
    }

    public static class Application {
        public static void LoadLevel(string name) { Engine.levelToLoad = name; }
        public static void Quit() { Engine.quit = true; }
        /// <summary>
        /// Opens nothing: the address is only added as an event line.
        /// </summary>
        public static void OpenURL(string url) { Engine.events.Add("url " + url); }
    }

    public static class Debug {
        public static void Log(object message) { Engine.events.Add("log " + message); }
    }
}
