// Stand-in for the Unity engine: the player loop. Unity itself runs the frames, the input and the clicks;
// here the host (example/, tests/) does, through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Builds the objects of the scene that SceneManager loads; a scene it doesn't know stays empty.</summary>
        public static Action<string> BuildScene;

        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, double time, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
        static readonly List<Button> clicks = new List<Button>();
        static double clock;
        static bool endOfFrame;

        /// <summary>Holds a key down from the next frame on; GetKeyDown sees it in that frame only.</summary>
        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key)) Input.down.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>Clicks the button in the next frame, after the behaviours' Update, as the event system does:
        /// nothing happens unless it is active and interactable then.</summary>
        public static void Click(Button button) => clicks.Add(button);

        /// <summary>Sets a public or a [SerializeField] private field, as a scene load does with the Inspector's values.</summary>
        public static void SetField(object target, string field, object value) =>
            target.GetType().GetField(field, AnyInstance).SetValue(target, value);

        /// <summary>One frame: Start where due, Update, clicks, Invoke calls and coroutines, then the end of the
        /// frame: WaitForEndOfFrame, Destroy and a scene load.</summary>
        public static void RunFrame(float step)
        {
            Time.frameCount++;
            Time.deltaTime = step;
            clock += step;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started && Live(b.gameObject)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => Live(b.gameObject))) Call(behaviour, "Update");
            foreach (var button in clicks.Where(b => Live(b.gameObject) && b.interactable)) button.onClick.Invoke();
            clicks.Clear();
            foreach (var invoke in invokes.Where(i => Due(i.time, i.frame)).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.target, invoke.method);
            }
            Resume();
            endOfFrame = true;
            Resume();
            endOfFrame = false;
            foreach (var gameObject in destroyed.OfType<GameObject>()) Remove(gameObject);
            destroyed.Clear();
            Input.down.Clear();
            if (SceneManager.loading != null) Load();
        }

        static void Load()
        {
            foreach (var gameObject in GameObject.all.ToList()) Remove(gameObject);
            SceneManager.active = new Scene(SceneManager.loading, SceneManager.active.handle + 1);
            SceneManager.loading = null;
            BuildScene?.Invoke(SceneManager.active.name);
        }

        static bool Live(GameObject gameObject) => gameObject.activeSelf && GameObject.all.Contains(gameObject);

        static bool Due(double time, int frame) => Time.frameCount > frame && clock >= time - 1e-9;

        static void Remove(GameObject gameObject)
        {
            GameObject.all.Remove(gameObject);
            StopCoroutines(gameObject);
            invokes.RemoveAll(i => i.target.gameObject == gameObject);
        }

        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, AnyInstance, null, Type.EmptyTypes, null)?.Invoke(target, null);

        internal static void Invoke(MonoBehaviour target, string method, float time) =>
            invokes.Add((target, method, clock + time, Time.frameCount));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(GameObject gameObject) => routines.RemoveAll(c => c.owner.gameObject == gameObject);

        /// <summary>Resumes every routine whose wait is over, until none is left.</summary>
        static void Resume()
        {
            for (Coroutine coroutine; (coroutine = routines.Find(c => c.ready())) != null;) Step(coroutine);
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                routines.Remove(coroutine);
                return;
            }
            int frame = Time.frameCount;
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    double time = clock + wait.seconds;
                    coroutine.ready = () => !endOfFrame && Due(time, frame);
                    break;
                case WaitForEndOfFrame _:
                    if (endOfFrame) frame++;
                    coroutine.ready = () => endOfFrame && Time.frameCount >= frame;
                    break;
                case Coroutine other:
                    coroutine.ready = () => other.done;
                    break;
                default:
                    coroutine.ready = () => !endOfFrame && Time.frameCount > frame;
                    break;
            }
        }
    }
}
