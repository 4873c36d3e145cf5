using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    /// <summary>
    /// Collision Testing Object B.
    /// Listens #1 to collisions with A
    /// Listens #2 to collisions with D
    /// </summary>
    public class CollisionTestingObjectB : CollisionTestingObject
    {
        private readonly CollisionHandler<CollisionTestingObjectA> collisionListenerA;
        private readonly CollisionHandler<CollisionTestingObjectD> collisionListenerD;

        public CollisionTestingObjectB() : base("Object B", Vector2.right * -10f, Vector2.right * 5f)
        {
            // Both handlers share the same callbacks. This works because the callbacks accept the
            // common base type CollisionTestingObject.
            collisionListenerA = new CollisionHandler<CollisionTestingObjectA>(this);
            collisionListenerA.OnCollisionEnter += OnCollisionEnterUniversal;
            collisionListenerA.OnCollisionExit += OnCollisionExitUniversal;

            collisionListenerD = new CollisionHandler<CollisionTestingObjectD>(this);
            collisionListenerD.OnCollisionEnter += OnCollisionEnterUniversal;
            collisionListenerD.OnCollisionExit += OnCollisionExitUniversal;

            // Unity requires a rigidbody on at least one of the two objects for trigger events to
            // fire between them. Making it kinematic moves the object by script, without gravity
            // or forces.
            Rigidbody rigidbody = GameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
        }

        /// <summary>
        /// Universale collision handler, will listen to all kinds of CollisionObjects.
        /// </summary>
        private void OnCollisionEnterUniversal(CollisionTestingObject other)
        {
            Debug.Log(this + ": " + "OnCollisionEnter with " + other);
        }

        /// <summary>
        /// Universale collision handler, will listen to all kinds of CollisionObjects.
        /// </summary>
        private void OnCollisionExitUniversal(CollisionTestingObject other)
        {
            Debug.Log(this + ": " + "OnCollisionExit with " + other);
        }
    }
}
