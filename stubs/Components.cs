// A plain stand-in for the Unity engine: plain physics, the NavMesh walk, Animator, sprites and Camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Kept plain: every collider is a sphere of radius about its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider { }

    public enum ForceMode { Acceleration }

    // No gravity and no ground: velocity moves the object each fixed step.
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force * Time.fixedDeltaTime;

        internal override void Step(float dt) => transform.position = transform.position + velocity * dt;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var inverse = Quaternion.Inverse(orientation);
            return Engine.Active<Collider>().Where(c =>
            {
                Vector3 p = inverse * (c.transform.position - center);
                var nearest = new Vector3(System.Math.Clamp(p.x, -halfExtents.x, halfExtents.x),
                    System.Math.Clamp(p.y, -halfExtents.y, halfExtents.y), System.Math.Clamp(p.z, -halfExtents.z, halfExtents.z));
                return (p - nearest).sqrMagnitude <= c.radius * c.radius;
            }).ToArray();
        }

        // Moves what the engine moves, then tells both sides when a collider and a trigger start or stop touching.
        internal static void Step()
        {
            foreach (var c in Engine.Active<Component>())
                if (Engine.Live(c)) c.Step(Time.fixedDeltaTime);
            var colliders = Engine.Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    // Trigger pairs need no Rigidbody in this stub, unlike Unity, which sends
                    // trigger messages only when one of the two colliders has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).sqrMagnitude <= reach * reach)
                        now.Add((a, b));
                }
            foreach (var pair in now.Except(touching).ToList()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            foreach (var s in pair.a.gameObject.GetComponents<MonoBehaviour>()) if (!s.destroyed) Engine.Call(s, message, pair.b);
            foreach (var s in pair.b.gameObject.GetComponents<MonoBehaviour>()) if (!s.destroyed) Engine.Call(s, message, pair.a);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    // The walkable area is the whole plane y = 0.
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    // Walks straight toward its destination at speed; a path is found at once and ends on arrival.
    public class NavMeshAgent : Component
    {
        public float speed;
        public float stoppingDistance;
        Vector3 target;
        bool stopped;

        public bool pathPending => false;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public float remainingDistance => hasPath ? (target - transform.position).magnitude : 0;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasPath = true; }
        }

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal override void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasPath || stopped) return;
            float left = remainingDistance;
            if (left <= Mathf.Max(speed * dt, stoppingDistance))
            {
                // Within one step or stoppingDistance, the agent here jumps onto the destination,
                // while Unity's agent halts about stoppingDistance short of it.
                transform.position = target;
                hasPath = false;
                return;
            }
            velocity = (target - transform.position) * (speed / left);
            transform.position = transform.position + velocity * dt;
        }
    }

    // Keeps what the scripts set, for the host to read.
    public class Animator : Component
    {
        /// <summary>
        /// A trigger stays true here once set, while Unity clears a trigger when a transition uses
        /// it.
        /// </summary>
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// A fixed 16:9 here, while Unity derives the aspect from the screen or target size.
        /// </summary>
        public float aspect = 16f / 9f;
    }
}
