// Stand-in for the Unity engine, not Unity's code: only the members that the game's scripts call,
// doing their work in plain .NET. AndroidJavaObject stands in for the game's Android side and the
// server behind it, and prints each call it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the original's components onto a new, active object in the scene and runs their
        /// Awake and OnEnable.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            foreach (Component component in original.lComponents)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.bIsAwake = false;
                copy.bIsStarted = false;
                clone.lComponents.Add(copy);
                copy.Enable();
            }
            return clone;
        }

        /// <summary>
        /// Returns the first component of type T on an active object in the scene, or null.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.lScene.Where(o => o.activeSelf == true)
                .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool bIsAwake;
        internal bool bIsStarted;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Runs Awake the first time, then OnEnable, as Unity does on each activation.
        /// </summary>
        internal void Enable()
        {
            if (bIsAwake == false)
            {
                bIsAwake = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        /// <summary>
        /// Calls the named method, public or not, when this component has one. Unity calls
        /// Awake, Start, Update and messages by name the same way.
        /// </summary>
        internal void Call(string sMethod, params object[] aArgs)
        {
            MethodInfo method = GetType().GetMethod(sMethod,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : aArgs, null);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the loaded scene, prefabs (inactive objects) included.
        /// </summary>
        internal static List<GameObject> lScene = new List<GameObject>();
        internal List<Component> lComponents = new List<Component>();

        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            lScene.Add(this);
        }

        /// <summary>
        /// Adds a component. On an active object its Awake and OnEnable run at once; on an
        /// inactive one they wait for SetActive(true).
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            lComponents.Add(component);
            if (activeSelf == true)
            {
                component.Enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return lComponents.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Activating an inactive object runs Awake (the first time) and OnEnable on each of its
        /// components.
        /// </summary>
        public void SetActive(bool value)
        {
            bool bWasActive = activeSelf;
            activeSelf = value;
            if (value == true && bWasActive == false)
            {
                foreach (Component component in lComponents.ToArray())
                {
                    component.Enable();
                }
            }
        }

        /// <summary>
        /// Calls the named method, with its argument, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in lComponents.ToArray())
            {
                component.Call(methodName, value);
            }
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;

        /// <summary>
        /// Stand-in only, not part of Unity: runs one frame of the given length. Start runs once
        /// for each component of an active object that has not started yet, then Update on each,
        /// with deltaTime = the frame's length x timeScale.
        /// </summary>
        public static void RunFrame(float fSeconds)
        {
            deltaTime = fSeconds * timeScale;
            foreach (Component component in ActiveComponents())
            {
                if (component.bIsStarted == false)
                {
                    component.bIsStarted = true;
                    component.Call("Start");
                }
            }
            foreach (Component component in ActiveComponents())
            {
                component.Call("Update");
            }
        }

        static Component[] ActiveComponents()
        {
            return GameObject.lScene.Where(o => o.activeSelf == true).SelectMany(o => o.lComponents).ToArray();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns an object named after the file found at Resources/path.* beside the running
        /// program, or null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string sFolder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string sName = Path.GetFileName(path);
            if (Directory.Exists(sFolder) == false || Directory.GetFiles(sFolder, sName + ".*").Length == 0)
            {
                return null;
            }
            return new T { name = sName };
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Prints the clip it plays. Without a clip nothing plays.
        /// </summary>
        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }

    /// <summary>
    /// Keeps its values in PlayerPrefs.txt beside the running program: read on first use,
    /// written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string sFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> dValues;

        static Dictionary<string, int> Values
        {
            get
            {
                if (dValues == null)
                {
                    dValues = new Dictionary<string, int>();
                    if (File.Exists(sFile) == true)
                    {
                        foreach (string sLine in File.ReadAllLines(sFile))
                        {
                            string[] aParts = sLine.Split('=');
                            dValues[aParts[0]] = int.Parse(aParts[1]);
                        }
                    }
                }
                return dValues;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int iValue) ? iValue : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(sFile, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// Stands in for a Java object on the Android side: each call is printed, not sent.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string sJavaName;

        public AndroidJavaObject(string className)
        {
            sJavaName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(sJavaName + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + sJavaName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
