// Stand-in for the Unity engine's player loop, and the host's part that the example and the tests
// drive: game time stepped by frames of 0.02 s, Awake/Start/FixedUpdate/Update/OnGUI by Unity's
// rules, coroutines, Invoke, timers for the stand-ins, clicks, pause, quit, and a printout of
// what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static bool s_bCloning;
        static int s_nFrame;
        static List<Component> s_PendingStart = new List<Component>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Timer> s_Timers = new List<Timer>();
        internal static string s_strGuiClick;
        internal static List<string> s_GuiLabels = new List<string>();

        /// <summary>Every line the stand-ins printed, and the errors that scripts raised.</summary>
        public static readonly List<string> Output = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        class Timer { public object Owner; public string Method; public Action Call; public double Due; public float Rate; }

        public static float Time { get { return s_nFrame * FrameTime; } }

        public static void Print(string line)
        {
            lock (Output) Output.Add(line);
            Console.WriteLine(line);
        }

        internal static void Error(Exception e)
        {
            lock (Output) Errors.Add(e.ToString());
            Print("Error: " + e);
        }

        // Awake on every component of an active object that has not woken yet, then its children.
        internal static void Wake(GameObject go)
        {
            if (s_bCloning || go.m_bTemplate || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Comps.ToArray())
            {
                if (c.m_bAwoken || c.m_bDestroyed) continue;
                c.m_bAwoken = true;
                c.Call("Awake");
                s_PendingStart.Add(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Wake(child.gameObject);
        }

        static IEnumerable<Component> Live()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Comps.ToArray())
                        if (c.m_bStarted && !c.m_bDestroyed) yield return c;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                s_nFrame++;
                RunStarts();
                foreach (Component c in Live().ToList()) c.Call("FixedUpdate");
                foreach (Component c in Live().ToList()) c.Call("Update");
                RunCoroutines();
                RunTimers();
                s_GuiLabels.Clear();
                foreach (Component c in Live().ToList()) c.Call("OnGUI");
                s_strGuiClick = null;
            }
        }

        public static void Wait(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

        static void RunStarts()
        {
            bool bAny = true;
            while (bAny)
            {
                bAny = false;
                foreach (Component c in s_PendingStart.ToArray())
                {
                    if (c.m_bDestroyed) { s_PendingStart.Remove(c); continue; }
                    if (!c.gameObject.activeInHierarchy) continue;
                    s_PendingStart.Remove(c);
                    c.m_bStarted = true;
                    c.Call("Start");
                    bAny = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            if (Advance(co)) s_Coroutines.Add(co);
            return co;
        }

        // Runs the coroutine to its next wait; false when it has ended.
        static bool Advance(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool bMore;
                try { bMore = e.MoveNext(); }
                catch (Exception ex) { Error(ex); return false; }
                if (!bMore) { co.m_Stack.Pop(); continue; }
                if (e.Current is IEnumerator) { co.m_Stack.Push((IEnumerator)e.Current); continue; }
                return true;
            }
            return false;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { s_Coroutines.Remove(co); continue; }
                AsyncOperation op = co.m_Stack.Peek().Current as AsyncOperation;
                if (op != null && !op.isDone) continue;
                if (!Advance(co)) s_Coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Timers.Add(new Timer { Owner = owner, Method = method, Due = Time + time, Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Timers.RemoveAll(t => t.Owner == (object)owner && t.Method != null && (method == null || t.Method == method));
        }

        /// <summary>Runs a call of a stand-in after some seconds of game time.</summary>
        internal static void After(float seconds, Action call)
        {
            s_Timers.Add(new Timer { Call = call, Due = Time + seconds });
        }

        static void RunTimers()
        {
            foreach (Timer t in s_Timers.OrderBy(t => t.Due).ToArray())
            {
                if (t.Due > Time + 0.0001 || !s_Timers.Contains(t)) continue;
                if (t.Rate > 0) t.Due += t.Rate; else s_Timers.Remove(t);
                if (t.Call != null)
                {
                    try { t.Call(); } catch (Exception e) { Error(e); }
                }
                else if (((MonoBehaviour)t.Owner) != null) ((MonoBehaviour)t.Owner).Call(t.Method);
                else s_Timers.Remove(t);
            }
        }

        /// <summary>
        /// Presses the last active object whose path ends with the given path: pointer down, up
        /// and click handlers, then Button.onClick. Without one, presses the GUI button with that
        /// label in the next frame. False when nothing was pressed.
        /// </summary>
        public static bool Click(string path)
        {
            GameObject target = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy && ("/" + PathOf(go)).EndsWith("/" + path)) target = go;
            if (target == null)
            {
                s_strGuiClick = path;
                bool bShown = s_GuiLabels.Contains(path);
                Step();
                return bShown;
            }
            EventSystems.PointerEventData data = new EventSystems.PointerEventData();
            foreach (Component c in target.m_Comps.ToArray())
            {
                try
                {
                    if (c is EventSystems.IPointerDownHandler) ((EventSystems.IPointerDownHandler)c).OnPointerDown(data);
                    if (c is EventSystems.IPointerUpHandler) ((EventSystems.IPointerUpHandler)c).OnPointerUp(data);
                    if (c is EventSystems.IPointerClickHandler) ((EventSystems.IPointerClickHandler)c).OnPointerClick(data);
                    if (c is UI.Button) ((UI.Button)c).onClick.Invoke();
                }
                catch (Exception e) { Error(e); }
            }
            return true;
        }

        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        public static void Pause(bool bPause)
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Comps.ToArray())
                    if (c.m_bAwoken && go.activeInHierarchy) c.Call("OnApplicationPause", bPause);
        }

        /// <summary>OnApplicationQuit on every object, then every object destroyed (OnDestroy).</summary>
        public static void Quit()
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Comps.ToArray())
                    if (c.m_bAwoken) c.Call("OnApplicationQuit");
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null) go.DestroyTree();
        }

        /// <summary>Quits, then starts again from frame 0 with nothing in the scene.</summary>
        public static void Reset()
        {
            Quit();
            s_Objects.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_Timers.Clear();
            s_nFrame = 0;
            lock (Output) { Output.Clear(); Errors.Clear(); }
            Application.loadedLevelName = "";
        }

        /// <summary>The active objects, indented by depth, with their texts, sprites and textures.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null) Show(go, 0, sb);
            foreach (string label in s_GuiLabels) sb.AppendLine("[GUI button] " + label);
            return sb.ToString();
        }

        static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.m_Comps)
            {
                if (c is UI.Text) sb.Append(" \"").Append(((UI.Text)c).text).Append('"');
                UI.Image img = c as UI.Image;
                if (img != null && img.sprite != null) sb.Append(" [").Append(img.sprite.m_strPath).Append(']');
                if (img != null && img.fillAmount < 1) sb.Append(" fill=").Append(img.fillAmount.ToString("0.##"));
                Renderer r = c as Renderer;
                if (r != null && r.m_Material != null) sb.Append(" (").Append(r.m_Material.Describe()).Append(')');
            }
            sb.AppendLine();
            foreach (Transform child in go.transform.m_Children)
                Show(child.gameObject, depth + 1, sb);
        }
    }
}
