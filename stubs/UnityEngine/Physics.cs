// Stands in for Unity's engine (2D physics): not Unity's code, written from what the game's scripts call.
// Bodies move under forces and drag; colliders only report triggers, they do not push each other.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public Vector2 velocity;
        Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else this.force += force;
        }

        internal void Step(float dt)
        {
            velocity = (velocity + force / mass * dt) * (1 / (1 + dt * drag));
            force = new Vector2(0, 0);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    /// <summary>
    /// A circle of the given radius around its object.
    /// </summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }
            else { ignored.Remove((layer1, layer2)); ignored.Remove((layer2, layer1)); }
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter2D to the trigger's object for each pair that
        /// has begun to overlap.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>()) body.Step(dt);
            List<Collider2D> colliders = Engine.Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger || ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger) a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    if (b.isTrigger) b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }
    }
}
