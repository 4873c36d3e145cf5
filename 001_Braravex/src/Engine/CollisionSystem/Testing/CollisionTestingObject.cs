/*
 * Test entity backed by a cube primitive that starts at a 2D position and drifts at a constant
 * velocity when Update is called each frame. It implements IGameEntity so collision handlers can
 * be attached to its GameObject, and subclasses reach that object through the protected property.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    public class CollisionTestingObject : IGameEntity
    {
        private readonly GameObject gameObject;
        private readonly Vector2 movementVector;

        public CollisionTestingObject(string name, Vector2 startPosition, Vector2 movementVector)
        {
            gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
            gameObject.name = name;
            // The cube primitive already has its box collider; a second one would stay solid
            // when a subclass makes the first a trigger.
            if (gameObject.GetComponent<BoxCollider>() == null)
            {
                gameObject.AddComponent<BoxCollider>();
            }
            // The Vector2 converts to a Vector3 with z set to 0.
            gameObject.transform.position = startPosition;

            this.movementVector = movementVector;
        }

        protected GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        public void Update()
        {
            // Velocity is in units per second: a movementVector of (2, 0) at a deltaTime of 0.02
            // moves the cube 0.04 along x.
            gameObject.transform.position += (Vector3)(movementVector * Time.deltaTime);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public override string ToString()
        {
            return gameObject.name;
        }
    }
}
