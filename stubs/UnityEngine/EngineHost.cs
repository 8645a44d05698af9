// Stand-in for the Unity engine's player loop: the host control API the Player program and tests drive (frames, scenes, reset).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
            public bool Cancelled;
        }

        private sealed class SceneLoad
        {
            public string Name;
            public AsyncOperation Operation;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<SceneLoad> s_SceneLoads = new List<SceneLoad>();
        private static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        private static string s_ContentRoot;
        private static string s_PersistentDataPath;
        private static bool s_QuitHandled;

        /// <summary>Folder holding Resources/ and AssetBundles/ (default: the first folder up from the program that has Resources/, else the current folder).</summary>
        public static string ContentRoot
        {
            get
            {
                if (s_ContentRoot == null)
                {
                    s_ContentRoot = FindContentRoot();
                }
                return s_ContentRoot;
            }
            set
            {
                s_ContentRoot = value;
                Resources.ClearCache();
            }
        }

        /// <summary>Folder of PlayerPrefs and Application.persistentDataPath (default: ContentRoot/.persistent).</summary>
        public static string PersistentDataPath
        {
            get { return s_PersistentDataPath ?? Path.Combine(ContentRoot, ".persistent"); }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.ClearCache();
            }
        }

        /// <summary>Builds the objects of the scene of that name when it loads (scenes are not files).</summary>
        public static Dictionary<string, Action> SceneBuilders { get; } = new Dictionary<string, Action>();

        /// <summary>Set by Application.Quit; OnApplicationQuit runs at the end of that frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The URLs given to Application.OpenURL, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        /// <summary>The name of the scene loaded last.</summary>
        internal static string ActiveSceneName { get; private set; } = "";

        private static string FindContentRoot()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "Resources")))
                {
                    return dir.FullName;
                }
            }
            return Directory.GetCurrentDirectory();
        }

        /// <summary>Queues a callback from any thread; it runs at the start of the next frame on the game's thread.</summary>
        public static void Post(Action a)
        {
            if (a != null)
            {
                s_Posted.Enqueue(a);
            }
        }

        /// <summary>
        /// Runs one frame: posted callbacks, pending scene loads, Start, Update, coroutines, Invoke timers,
        /// LateUpdate, end-of-frame destroys and WaitForEndOfFrame; then Time moves on by one frame step.
        /// </summary>
        public static void Frame()
        {
            RunPosted();
            RunSceneLoads();
            RunStarts();
            // No FixedUpdate or OnGUI message is ever sent in a frame, unlike Unity's player loop,
            // which calls both.
            CallOnLive("Update");
            RunCoroutines();
            RunInvokes();
            CallOnLive("LateUpdate");
            RunDestroys();
            RunEndOfFrame();
            RunDestroys();
            // Unity ends the player after quitting and sends OnDisable and OnDestroy to its
            // objects; here only OnApplicationQuit is sent, once, and later calls to Frame go on
            // running scripts as usual.
            if (QuitRequested && !s_QuitHandled)
            {
                s_QuitHandled = true;
                Broadcast("OnApplicationQuit", null);
                PlayerPrefs.Save();
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled);
            Time.Advance();
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationFocus and OnApplicationPause, in Android's order.</summary>
        public static void SetPaused(bool paused)
        {
            if (paused)
            {
                Broadcast("OnApplicationFocus", false);
                Broadcast("OnApplicationPause", true);
                PlayerPrefs.Save();
            }
            else
            {
                Broadcast("OnApplicationPause", false);
                Broadcast("OnApplicationFocus", true);
            }
        }

        /// <summary>Drops every object (without messages), queue, timer, loaded asset and the clock, as a fresh start of the app.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_SceneLoads.Clear();
            Action ignored;
            while (s_Posted.TryDequeue(out ignored))
            {
            }
            ActiveSceneName = "";
            QuitRequested = false;
            s_QuitHandled = false;
            OpenedUrls.Clear();
            Time.Reset();
            Application.ResetState();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            AssetBundle.UnloadAllBundles();
            Debug.logger.logEnabled = true;
        }

        /// <summary>A root object (active or not) by name, then its descendants by the rest of the path ("UIRoot/LoginWindow/btn").</summary>
        public static GameObject FindByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string trimmed = path.Trim('/');
            int slash = trimmed.IndexOf('/');
            string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || (object)go.m_Transform.m_Parent != null || go.name != first)
                {
                    continue;
                }
                if (slash < 0)
                {
                    return go;
                }
                Transform t = go.m_Transform.Find(trimmed.Substring(slash + 1));
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // ---- object registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        /// <summary>Scene objects (not prefab templates), destroyed ones skipped.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                if (!s_Objects[i].m_Destroyed)
                {
                    yield return s_Objects[i];
                }
            }
        }

        internal static int RootIndex(Transform t)
        {
            int index = 0;
            foreach (GameObject go in SceneObjects())
            {
                if ((object)go.m_Transform.m_Parent == null)
                {
                    if ((object)go.m_Transform == t)
                    {
                        return index;
                    }
                    index++;
                }
            }
            return 0;
        }

        // ---- activation and messages ----

        /// <summary>Awake (once) and OnEnable for the scripts of an object that just became active, then its active children.</summary>
        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    AwakeAndEnable(mb);
                }
                if (!go.activeInHierarchy)
                {
                    return;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable for the scripts of an object that just became inactive and of its children; their coroutines stop.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                StopCoroutines(mb, co => true);
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.m_GameObject);
                }
            }
        }

        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if ((object)go == null || mb.m_Destroyed)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                if (mb.m_Awoken && !mb.m_OnEnableCalled && go.activeInHierarchy)
                {
                    mb.m_OnEnableCalled = true;
                    Messages.Call(mb, "OnEnable");
                }
            }
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        /// <summary>Sends a message to every enabled script on an active object.</summary>
        private static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    object ignored;
                    Messages.Call(mb, message, arg, out ignored);
                }
            }
        }

        private static void CallOnLive(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        /// <summary>Start for every enabled script on an active object that has not started; an IEnumerator Start runs as a coroutine.</summary>
        private static void RunStarts()
        {
            bool any = true;
            for (int pass = 0; any && pass < 16; pass++)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed)
                    {
                        continue;
                    }
                    any = true;
                    mb.m_Started = true;
                    IEnumerator routine = Messages.Call(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
        }

        private static void RunPosted()
        {
            int count = s_Posted.Count;
            Action a;
            while (count-- > 0 && s_Posted.TryDequeue(out a))
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).m_GameObject : null);
            if ((object)go != null && go.m_Template)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!s_DestroyQueue.Contains(obj))
            {
                s_DestroyQueue.Add(obj);
            }
        }

        private static void RunDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                DestroyTree(go);
                Transform parent = go.m_Transform.m_Parent;
                if ((object)parent != null)
                {
                    parent.m_Children.Remove(go.m_Transform);
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb, null);
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                    {
                        Messages.Call(mb, "OnDestroy");
                    }
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        /// <summary>OnDestroy (for scripts that woke) on the object and everything below it, then marks them gone.</summary>
        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb, null);
                    if (mb.m_Awoken)
                    {
                        Messages.Call(mb, "OnDestroy");
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs inline until it ends.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        ResumeWaiters(c);
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null)
                {
                    c.m_ResumeTime = Time.time + w.m_Seconds;
                }
                return;
            }
        }

        /// <summary>Coroutines that yielded this one go on as soon as it ends.</summary>
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && (object)c.m_Wait == finished && c.m_Owner && c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Step(c);
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            object w = c.m_Wait;
            bool nextFrame = Time.frameCount > c.m_WaitFrame;
            if (w is WaitForSeconds)
            {
                return nextFrame && Time.time >= c.m_ResumeTime;
            }
            if (w is WaitForEndOfFrame)
            {
                return false;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).m_Done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return nextFrame;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (!c.m_Owner || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
        }

        private static void RunEndOfFrame()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame && c.m_Owner)
                {
                    Step(c);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if ((object)c.m_Owner == owner && !c.m_Done && match(c))
                {
                    c.m_Done = true;
                }
            }
        }

        // ---- Invoke timers ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            if (repeatRate >= 0f && repeatRate <= 0.00001f)
            {
                throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            }
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Rate = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if ((object)e.Owner == owner && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (!e.Cancelled && (object)e.Owner == owner && (method == null || e.Method == method))
                {
                    return true;
                }
            }
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (!e.Owner)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Time.time < e.Due)
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                }
                if (Messages.Find(e.Owner.GetType(), e.Method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.Owner, e.Method);
            }
        }

        // ---- scenes ----

        internal static void QueueSceneLoad(string name, AsyncOperation op)
        {
            s_SceneLoads.Add(new SceneLoad { Name = name, Operation = op });
        }

        /// <summary>Loads the queued scenes: objects not kept by DontDestroyOnLoad are destroyed, then the scene's builder runs.</summary>
        private static void RunSceneLoads()
        {
            while (s_SceneLoads.Count > 0)
            {
                SceneLoad load = s_SceneLoads[0];
                if (load.Operation != null && !load.Operation.allowSceneActivation)
                {
                    load.Operation.m_Progress = 0.9f;
                    return;
                }
                s_SceneLoads.RemoveAt(0);
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                ActiveSceneName = load.Name;
                Action builder;
                if (SceneBuilders.TryGetValue(load.Name, out builder))
                {
                    try
                    {
                        builder();
                    }
                    catch (Exception e)
                    {
                        Messages.LogException(e);
                    }
                }
                if (load.Operation != null)
                {
                    load.Operation.Complete();
                }
            }
        }
    }
}
