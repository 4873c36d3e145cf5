/*
 * Test object that logs when contact with objects B and C begins and ends, using one
 * CollisionHandler per partner type whose enter and exit events pass in the other object; its
 * Collider is switched to a trigger.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    /// <summary>
    /// Collision testing object A.
    /// Listens #1 to collisions with B
    /// Listens #2 to collisions with C
    /// </summary>
    public class CollisionTestingObjectA : CollisionTestingObject
    {
        private readonly CollisionHandler<CollisionTestingObjectB> collisionListenerB;
        private readonly CollisionHandler<CollisionTestingObjectC> collisionListenerC;

        public CollisionTestingObjectA() : base("Object A", Vector2.zero, Vector2.zero)
        {
            collisionListenerB = new CollisionHandler<CollisionTestingObjectB>(this);
            collisionListenerB.OnCollisionEnter += OnCollisionEnterWithB;
            collisionListenerB.OnCollisionExit += OnCollisionExitWithB;

            collisionListenerC = new CollisionHandler<CollisionTestingObjectC>(this);
            collisionListenerC.OnCollisionEnter += OnCollisionEnterWithC;
            collisionListenerC.OnCollisionExit += OnCollisionExitWithC;

            // GetComponent returns null if no Collider is present, and setting isTrigger would
            // then throw; as a trigger, its contacts reach Unity only as trigger events, which
            // need a Rigidbody on at least one side, as B and C add.
            Collider collider = GameObject.GetComponent<Collider>();
            collider.isTrigger = true;
        }

        private void OnCollisionEnterWithB(CollisionTestingObjectB other)
        {
            Debug.Log(this + ": " + "OnCollisionEnter with " + other);
        }

        private void OnCollisionExitWithB(CollisionTestingObjectB other)
        {
            Debug.Log(this + ": " + "OnCollisionExit with " + other);
        }

        private void OnCollisionEnterWithC(CollisionTestingObjectC other)
        {
            Debug.Log(this + ": " + "OnCollisionEnter with " + other);
        }

        private void OnCollisionExitWithC(CollisionTestingObjectC other)
        {
            Debug.Log(this + ": " + "OnCollisionExit with " + other);
        }
    }
}
