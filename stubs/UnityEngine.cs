// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio, UnityEngine.SceneManagement,
// UnityEngine.UI and TMPro): not Unity, only the members the title menu, its host and tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        internal static bool awaking;

        //Runs the routine through to its end, each step a frame
        public void StartCoroutine(IEnumerator routine)
        {
            // Runs the routine to its end within this one call, ignoring what it yields, unlike
            // Unity, which resumes it on later frames.
            while (routine.MoveNext()) { }
        }

        //Calls this component's method by name, as the engine calls Awake, Start and Update
        public void SendMessage(string methodName, object value = null)
        {
            // A missing method gives null here and Invoke throws, unlike Unity's SendMessage,
            // which by default logs an error when nothing receives the message.
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            awaking = methodName == "Awake";
            method.Invoke(this, value == null ? null : new[] { value });
            awaking = false;
        }
    }

    public class GameObject
    {
        public string name;
        public bool activeInHierarchy { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value)
        {
            activeInHierarchy = value;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        //The modes of the stand-in monitor
        public static readonly Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 2560, height = 1440 }
        };
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once here, while Unity applies a resolution change only when the
            // current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    //Keeps its values in a text file: PLAYERPREFS_FILE, else PlayerPrefs.txt in the working directory
    public static class PlayerPrefs
    {
        static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, string> prefs = File.Exists(path)
            ? File.ReadLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key) => prefs.TryGetValue(key, out string value) ? int.Parse(value) : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static class QualitySettings
    {
        static int qualityLevel;
        public static int vSyncCount;

        public static void SetQualityLevel(int index) => qualityLevel = index;
        public static int GetQualityLevel() => qualityLevel;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting, and the process keeps running, unlike a Unity player, which
        /// closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        //Set by the host: the key that went down this frame
        public static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public class AsyncOperation
    {
        public float progress;

        //Each check is a frame of loading: progress climbs to 0.9, then the scene is done
        public bool isDone
        {
            get
            {
                // Reading isDone advances progress by 0.3 in this stub, while in Unity reading it
                // changes nothing.
                if (progress >= 0.9f)
                    return true;
                progress += 0.3f;
                return false;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        //As in the engine, values set during Awake are ignored
        public bool SetFloat(string name, float value)
        {
            if (!MonoBehaviour.awaking)
                parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Console.WriteLine("Loading scene " + sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider
    {
        public float value;

        public void SetValueWithoutNotify(float input) => value = input;
    }

    public class Toggle
    {
        public bool isOn;

        public void SetIsOnWithoutNotify(bool value) => isOn = value;
    }
}

namespace TMPro
{
    public class TMP_Dropdown
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
                this.options.Add(new OptionData { text = option });
        }

        //Nothing to redraw in the stand-in
        public void RefreshShownValue() { }

        public void SetValueWithoutNotify(int input) => value = input;
    }

    public class TMP_Text
    {
        public string text;
    }
}
