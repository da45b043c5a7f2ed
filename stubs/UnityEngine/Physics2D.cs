// Stand-in for Unity's 2D physics: Rigidbody2D moved at each fixed step (gravity, velocity), colliders as state; contacts come from Host.Touch/Leave/Hit.
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    /// <summary>Mass 1.</summary>
    public sealed class Rigidbody2D : Component
    {
        internal static readonly Vector2 Gravity = new Vector2(0f, -9.81f);

        [System.NonSerialized] private Vector2 _velocity;

        public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyInterpolation2D interpolation { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            _velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>One fixed step: gravity unless kinematic, then the position follows the velocity.</summary>
        internal void Step(float dt)
        {
            if (!isKinematic) _velocity += Gravity * gravityScale * dt;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + _velocity.x * dt, p.y + _velocity.y * dt, p.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>Kept as state: no shapes, so it pushes nothing.</summary>
    public class AreaEffector2D : Behaviour
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    /// <summary>A collision as seen from one side: gameObject is the other object.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }
}
