// The host's part, not Unity's API: the example and the tests drive the game through it (frames, contacts, scenes, prefabs, input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;

        /// <summary>The URLs given to Application.OpenURL, in order.</summary>
        public static List<string> OpenedUrls { get { return openedUrls; } }

        /// <summary>Whether Application.Quit was called.</summary>
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>
        /// One frame in Unity's order: time advances; the fixed steps due run (FixedUpdate, then
        /// rigidbodies move, then fixed-step tweens); Start for scripts that haven't started;
        /// Update; due Invokes; coroutines; tweens; MEC coroutines; LateUpdate; the Destroys due;
        /// then a scene load asked for during the frame. Exceptions from scripts propagate.
        /// </summary>
        public static void Frame(float dt = 0.02f)
        {
            if (Runtime.inFrame) throw new InvalidOperationException("Host.Frame was called inside a frame.");
            Runtime.inFrame = true;
            try
            {
                float capped = Math.Min(dt, Time.maximumDeltaTime);
                Time.frames++;
                Time.unscaledFrameDelta = dt;
                Time.unscaledNow += dt;
                Time.frameDelta = capped * Time.timeScale;
                Time.now += Time.frameDelta;
                Input.NextFrame();
                foreach (AsyncOperation op in Runtime.loads) op.progress = Math.Min(0.9f, op.progress + 0.45f);
                Runtime.TickBuiltins();
                Runtime.StartPhase();

                while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + Runtime.Epsilon)
                {
                    float step = Time.fixedDeltaTime;
                    Time.fixedNow += step;
                    Time.inFixedStep = true;
                    try
                    {
                        Runtime.Phase("FixedUpdate");
                        foreach (Component c in Runtime.builtins.ToArray())
                            if (c is Rigidbody2D body && !body.destroyed && body.go.activeInHierarchy) body.Step(step);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                    DG.Tweening.DOTween.HostFixedUpdate(step);
                }

                Runtime.StartPhase();
                Runtime.Phase("Update");
                Runtime.RunInvokes();
                Runtime.RunCoroutines();
                DG.Tweening.DOTween.HostUpdate(Time.frameDelta, dt);
                MovementEffects.Timing.HostUpdate();
                Runtime.Phase("LateUpdate");
                Runtime.ProcessDestroys();
                Runtime.EndOfFrameLoads();
            }
            finally
            {
                Runtime.inFrame = false;
            }
        }

        /// <summary>Frames of dt until seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        /// <summary>
        /// Forgets every object (no messages), scene, resource, PlayerPrefs key, input, URL and
        /// Quit request; time starts over at timeScale 1; Random is re-seeded; tweens and MEC
        /// coroutines are cleared, the ad service renewed.
        /// </summary>
        public static void Reset()
        {
            Runtime.Clear();
            Time.Reset();
            Random.Reseed();
            PlayerPrefs.values.Clear();
            Resources.assets.Clear();
            Input.Reset();
            openedUrls.Clear();
            quitRequested = false;
            Application.runInBackground = false;
            DG.Tweening.DOTween.HostReset();
            MovementEffects.Timing.HostReset();
            GoogleMobileAds.Api.RewardBasedVideoAd.HostReset();
        }

        /// <summary>OnTriggerEnter2D on both objects, each given the other's first Collider2D (or null).</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Trigger(a, b, "OnTriggerEnter2D");
        }

        /// <summary>OnTriggerExit2D on both objects, each given the other's first Collider2D (or null).</summary>
        public static void Leave(GameObject a, GameObject b)
        {
            Trigger(a, b, "OnTriggerExit2D");
        }

        /// <summary>
        /// OnCollisionEnter2D on both objects: each Collision2D names the other object and holds one
        /// contact at point; normal is as seen from a, and negated for b.
        /// </summary>
        public static void Hit(GameObject a, GameObject b, Vector2 normal, Vector2 point)
        {
            var forA = new Collision2D
            {
                gameObject = b,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal } }
            };
            var forB = new Collision2D
            {
                gameObject = a,
                contacts = new[] { new ContactPoint2D { point = point, normal = -normal } }
            };
            Runtime.SendToObject(a, "OnCollisionEnter2D", forA);
            Runtime.SendToObject(b, "OnCollisionEnter2D", forB);
        }

        private static void Trigger(GameObject a, GameObject b, string message)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>();
            Collider2D colliderB = b.GetComponent<Collider2D>();
            Runtime.SendToObject(a, message, colliderB);
            Runtime.SendToObject(b, message, colliderA);
        }

        /// <summary>A scene that SceneManager.LoadScene(name) builds, after destroying the live objects.</summary>
        public static void AddScene(string name, Action build)
        {
            Runtime.scenes[name] = build;
        }

        /// <summary>What Resources.Load(path) returns; a GameObject becomes an asset.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go && !go.isAsset) Runtime.MarkAsset(go);
            Resources.assets[path] = asset;
        }

        /// <summary>
        /// Makes go and its children a prefab asset: no messages, untouched by scene loads;
        /// Instantiate makes live copies. Mark it before adding scripts, or their Awake runs on it;
        /// objects parented under an asset later become assets too.
        /// </summary>
        public static GameObject MarkAsset(GameObject go)
        {
            if (!go.isAsset) Runtime.MarkAsset(go);
            return go;
        }

        /// <summary>The state name last given to animator.Play, or null.</summary>
        public static string PlayedState(Animator animator)
        {
            return animator.playedState;
        }

        /// <summary>A finger touches the screen at position (pixels): Began on the next frame.</summary>
        public static void BeginTouch(int fingerId, Vector2 position) { Input.Begin(fingerId, position); }

        /// <summary>Moved on the next frame, Stationary after.</summary>
        public static void MoveTouch(int fingerId, Vector2 position) { Input.Move(fingerId, position); }

        /// <summary>Ended on the next frame (after Began, if it began this frame), then gone.</summary>
        public static void EndTouch(int fingerId) { Input.End(fingerId); }

        /// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }
    }
}
