/*
 * Test object that logs when contact with object A begins and ends, through a CollisionHandler
 * typed to A, and carries a kinematic Rigidbody.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    /// <summary>
    /// Listens to collisions with A
    /// </summary>
    public class CollisionTestingObjectC : CollisionTestingObject
    {
        private readonly CollisionHandler<CollisionTestingObjectA> collisionListener;

        public CollisionTestingObjectC() : base("Object C", Vector2.right * 10f, Vector2.left * 2.5f)
        {
            collisionListener = new CollisionHandler<CollisionTestingObjectA>(this);
            collisionListener.OnCollisionEnter += OnCollisionEnterWithA;
            collisionListener.OnCollisionExit += OnCollisionExitWithA;

            // Kinematic keeps physics from moving or pushing the body while Unity still reports
            // its contacts with A's trigger collider.
            Rigidbody rigidbody = GameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
        }

        private void OnCollisionEnterWithA(CollisionTestingObjectA other)
        {
            Debug.Log(this + ": " + "OnCollisionEnter with " + other);
        }

        private void OnCollisionExitWithA(CollisionTestingObjectA other)
        {
            Debug.Log(this + ": " + "OnCollisionExit with " + other);
        }
    }
}
