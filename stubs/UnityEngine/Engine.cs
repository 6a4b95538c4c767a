// Stand-in for the game engine's host loop (not an engine API): runs frames of the scene in real
// time and turns a player's input lines into what the engine would do with them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int frameCount;
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static Vector2 pointer;

        /// <summary>Runs one frame of about 1/60 s: Start, then Update of every active behaviour, then due coroutines.</summary>
        public static void Frame()
        {
            int wait = (int)((Time.time + 1 / 60f - clock.Elapsed.TotalSeconds) * 1000);
            if (wait > 0) Thread.Sleep(wait);
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            frameCount++;
            List<MonoBehaviour> active = roots.ToList().SelectMany(r => Behaviours(r, true)).ToList();
            foreach (MonoBehaviour b in active.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in active.Where(b => b.started && b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            foreach (MonoBehaviour b in roots.ToList().SelectMany(r => Behaviours(r, true)).ToList())
            {
                foreach (Coroutine c in b.coroutines.ToList().Where(c => c.Due))
                {
                    if (b.coroutines.Contains(c)) c.Step(b);
                }
            }
            Input.pressed.Clear();
        }

        /// <summary>Does what a player's input line would and runs a frame; says so for a line it does not know.</summary>
        public static void Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            switch (words.FirstOrDefault())
            {
                case "click" when target?.GetComponent<Button>() != null:
                    target.GetComponent<Button>().onClick.Invoke();
                    break;
                case "drag" when target != null && words.Length == 4:
                    var at = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
                    var drag = new PointerEventData { position = at, delta = at - pointer };
                    pointer = at;
                    foreach (IDragHandler h in target.components.OfType<IDragHandler>()) h.OnDrag(drag);
                    break;
                case "drop" when target != null:
                    foreach (IEndDragHandler h in target.components.OfType<IEndDragHandler>()) h.OnEndDrag(new PointerEventData { position = pointer });
                    break;
                case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                    Input.pressed.Add(key);
                    break;
                case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                    for (float end = Time.time + seconds; Time.time < end;) Frame();
                    return;
                case "show":
                    foreach (GameObject r in roots.ToList()) Show(r, 0);
                    break;
                default:
                    Console.WriteLine("Unknown or unusable input: " + line);
                    return;
            }
            Frame();
        }

        /// <summary>The active object of that name drawn last, so on top of the others.</summary>
        private static GameObject Find(string name)
        {
            return roots.ToList().SelectMany(Tree).LastOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        private static void Show(GameObject go, int depth)
        {
            if (!go.activeInHierarchy) return;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Console.WriteLine(new string(' ', depth * 2) + go.name + (text != null ? " \"" + text.text.Replace(Environment.NewLine, "\\n") + "\"" : "")
                + (image != null ? " [" + (image.sprite != null ? image.sprite.name + " " : "") + image.color + "]" : ""));
            foreach (Transform child in go.transform.children.ToList()) Show(child.gameObject, depth + 1);
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool activeOnly)
        {
            return Tree(go).Where(g => !activeOnly || g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        /// <summary>Tells the behaviours of the tree whose active state changed: Awake and OnEnable, or OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                bool active = g.activeInHierarchy;
                if (g.live == active) continue;
                g.live = active;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active)
                    {
                        Enable(b);
                    }
                    else
                    {
                        Call(b, "OnDisable");
                        b.coroutines.Clear();
                    }
                }
            }
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        /// <summary>Calls a lifecycle method found by name, private or not, as the engine finds it.</summary>
        internal static void Call(MonoBehaviour b, string method)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, method)] = m;
            }
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a lifecycle method is rethrown here and ends the frame, unlike
                // Unity, which logs it and goes on calling the other behaviours.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
