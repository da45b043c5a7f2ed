// Stand-in for Unity's engine core (internal): the live objects, script messages in Unity's order, coroutines, Invoke, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        /// <summary>Slack for comparing accumulated clocks with due times.</summary>
        internal const double Epsilon = 1e-5;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> builtins = new List<Component>();
        internal static readonly List<GameObject> assets = new List<GameObject>();
        internal static int building;
        internal static bool inFrame;

        private static readonly List<KeyValuePair<Object, double>> _pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> _methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string activeScene = "";
        private static string _pendingScene;

        #region registry

        internal static bool IsLive(GameObject go)
        {
            return !go.isAsset && !go.destroyed && building == 0;
        }

        /// <summary>Makes a hierarchy built outside the registry (a copy) live.</summary>
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            foreach (Component c in go.components) Register(c);
            foreach (Transform child in go.transform.children) Register(child.go);
        }

        private static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (!(c is Transform)) builtins.Add(c);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            assets.Add(go);
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
                else builtins.Remove(c);
            }
            foreach (Transform child in go.transform.children) MarkAsset(child.go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(require.m_Type0) == null) AddComponent(go, require.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (!IsLive(go)) return c;
            Register(c);
            if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            else if (go.activeRecorded) c.OnActiveChanged(true);
            return c;
        }

        #endregion

        #region activity and messages

        /// <summary>
        /// Brings the scripts of go and its children in line with their activity: Awake once when
        /// first active, OnEnable / OnDisable as they become active and enabled or not.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            var scripts = new List<MonoBehaviour>();
            Refresh(go, scripts);
            // Scripts woken together follow the Script Execution Order, then the hierarchy.
            foreach (MonoBehaviour mb in scripts.OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0))
                RefreshBehaviour(mb);
        }

        private static void Refresh(GameObject go, List<MonoBehaviour> scripts)
        {
            if (!IsLive(go)) return;
            bool active = go.activeInHierarchy;
            if (active != go.activeRecorded)
            {
                go.activeRecorded = active;
                foreach (Component c in go.components.ToArray())
                    if (!(c is MonoBehaviour) && !c.destroyed) c.OnActiveChanged(active);
            }
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) scripts.Add(mb);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.go, scripts);
        }

        internal static void RefreshBehaviour(MonoBehaviour b)
        {
            GameObject go = b.go;
            if (b.destroyed || !IsLive(go)) return;
            if (!go.activeInHierarchy)
            {
                b.StopAllCoroutines();
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Send(b, "OnDisable");
                }
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (!go.activeInHierarchy || b.destroyed) return;
            }
            bool wanted = b.enabledField && !b.dying;
            if (wanted && !b.enableSent)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
            else if (!wanted && b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>
        /// The method a message or Invoke calls: public or private, the most derived declaration,
        /// taking no parameter (or, when withArgument, one).
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            if (_methods.TryGetValue((type, name, withArgument), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (count == 0 || (withArgument && count == 1)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[(type, name, withArgument)] = found;
            return found;
        }

        /// <summary>Calls a message on one script; an IEnumerator it returns runs as a coroutine. Exceptions propagate.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null, bool withArgument = false)
        {
            MethodInfo m = FindMethod(b.GetType(), message, withArgument);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            // An exception here leaves the message and stops the phase that called it, so later
            // scripts miss that message this frame. Unity logs the exception and goes on with the
            // next script.
            object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            // Any message that returns IEnumerator is started as a coroutine here, Update
            // included, while Unity reports an error for an Update written as a coroutine.
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        /// <summary>A message to every enabled script of an active object.</summary>
        internal static void SendToObject(GameObject go, string message, object argument)
        {
            if ((object)go == null) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enableSent && !mb.destroyed) Send(mb, message, argument, true);
        }

        internal static void StartPhase()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.enableSent && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        internal static void Phase(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enableSent && b.started && !b.destroyed) Send(b, message);
        }

        internal static void TickBuiltins()
        {
            foreach (Component c in builtins.ToArray())
                if (!c.destroyed && c.go.activeInHierarchy) c.FrameTick();
        }

        #endregion

        #region coroutines and invokes

        internal static void Step(Coroutine co)
        {
            co.lastFrame = Time.frames;
            co.waitingFor = null;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch
            {
                Finish(co);
                // The failing coroutine ends and its exception reaches whoever called Step or
                // RunCoroutines, while Unity logs it and ends only that coroutine.
                throw;
            }
            if (co.done) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object yielded = co.routine.Current;
            if (yielded is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
            else if (yielded is WaitForSecondsRealtime r) co.resumeAt = Time.unscaledNow + r.waitTime;
            else if (yielded is IEnumerator nested) yielded = co.owner.StartCoroutine(nested);
            co.waitingFor = yielded;
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines?.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _: return Time.now + Epsilon >= co.resumeAt;
                case WaitForSecondsRealtime _: return Time.unscaledNow + Epsilon >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.coroutines == null || b.coroutines.Count == 0) continue;
                foreach (Coroutine co in b.coroutines.ToArray())
                    if (!co.done && co.lastFrame != Time.frames && Ready(co)) Step(co);
            }
        }

        internal static void RunInvokes()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.invokes == null || b.invokes.Count == 0 || b.destroyed || !b.go.activeInHierarchy) continue;
                foreach (InvokeEntry e in b.invokes.ToArray())
                {
                    if (!b.invokes.Contains(e) || Time.now + Epsilon < e.due) continue;
                    if (e.rate < 0f) b.invokes.Remove(e);
                    else e.due += e.rate;
                    e.method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
        }

        #endregion

        #region destroying and scenes

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            _pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void ProcessDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = _pendingDestroys.FindAll(p => p.Value <= Time.now + Epsilon);
                if (due.Count == 0) break;
                _pendingDestroys.RemoveAll(p => p.Value <= Time.now + Epsilon);
                foreach (var p in due) DestroyNow(p.Key);
            }
            Compact();
        }

        private static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            builtins.RemoveAll(c => c.destroyed);
            _pendingDestroys.RemoveAll(p => p.Key.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        /// <summary>OnDisable on the hierarchy, then OnDestroy for the scripts that were awake; then gone.</summary>
        private static void DestroyObject(GameObject root)
        {
            var all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject g in all) g.dying = true;
            Refresh(root);
            foreach (GameObject g in all)
            {
                if (!IsLive(g)) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
            }
            root.transform.AttachRaw(null);
        }

        private static void DestroyComponent(Component c)
        {
            c.dying = true;
            if (c is MonoBehaviour mb)
            {
                RefreshBehaviour(mb);
                if (mb.awoken && IsLive(mb.go)) Send(mb, "OnDestroy");
            }
            else if (c.go.activeRecorded) c.OnActiveChanged(false);
            c.go.components.Remove(c);
            Forget(c);
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invokes?.Clear();
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) CollectTree(child.go, into);
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inFrame) _pendingScene = name;
            else DoLoadScene(name);
        }

        internal static void EndOfFrameLoads()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    op.progress = 1f;
                    op.isDone = true;
                    _pendingScene = op.scene;
                }
            }
            if (_pendingScene == null) return;
            string name = _pendingScene;
            _pendingScene = null;
            DoLoadScene(name);
        }

        /// <summary>Destroys every live object (not assets), then builds the scene.</summary>
        private static void DoLoadScene(string name)
        {
            // Every live root object is destroyed with no check for DontDestroyOnLoad, which in
            // Unity keeps an object through scene loads.
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentField == null) DestroyObject(go);
            _pendingDestroys.Clear();
            Compact();
            activeScene = name;
            scenes[name]();
        }

        /// <summary>Drops everything at once, without messages.</summary>
        internal static void Clear()
        {
            foreach (GameObject go in objects) Drop(go);
            foreach (GameObject go in assets) Drop(go);
            objects.Clear();
            assets.Clear();
            behaviours.Clear();
            builtins.Clear();
            _pendingDestroys.Clear();
            scenes.Clear();
            loads.Clear();
            activeScene = "";
            _pendingScene = null;
            building = 0;
            inFrame = false;
        }

        private static void Drop(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) Forget(c);
        }

        #endregion
    }
}
