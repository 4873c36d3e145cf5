/*
 * Test object with no handlers: it only wraps itself in a plain CollisionObject and makes its
 * Collider a trigger, so only other objects' handlers, such as B's, report contacts with it.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    /// <summary>
    /// Does not listen for collisions, just emits.
    /// </summary>
    public class CollisionTestingObjectD : CollisionTestingObject
    {
        private readonly CollisionObject collisionObject;

        public CollisionTestingObjectD() : base("Object D", Vector2.right * 20, Vector2.zero)
        {
            collisionObject = new CollisionObject(this);

            Collider collider = GameObject.GetComponent<Collider>();
            collider.isTrigger = true;
        }
    }
}
