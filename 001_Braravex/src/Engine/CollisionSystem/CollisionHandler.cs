/*
 * Narrows the untyped enter and exit events of the GameObject's shared CollisionHandlerMB to
 * entities whose runtime type is exactly TOther, and re-raises them as typed events. The
 * constructor subscribes at once, so a handler reports contacts from the moment it is built.
 */
using UnityEngine;
using Braravex.Constants;

namespace Braravex.Engine.CollisionSystem
{
    public class CollisionHandler<TOther> : CollisionObject where TOther : IGameEntity
    {
        public delegate void CollisionObjectHandler(TOther collisionObject);

        public event CollisionObjectHandler OnCollisionEnter;
        public event CollisionObjectHandler OnCollisionExit;

        public CollisionHandler(IGameEntity gameEntity) : base(gameEntity)
        {
            HandlerMB.OnCollisionEnter += OnReceiveCollisionEnter;
            HandlerMB.OnCollisionExit += OnReceiveCollisionExit;
        }

        private void OnReceiveCollisionEnter(IGameEntity other)
        {
            // The type must match exactly, so an instance of a subclass of TOther is skipped and
            // raises nothing.
            if (other.GetType() != typeof(TOther))
            {
                return;
            }

            if (OnCollisionEnter != null)
            {
                OnCollisionEnter((TOther)other);
            }
        }

        private void OnReceiveCollisionExit(IGameEntity other)
        {
            if (other.GetType() != typeof(TOther))
            {
                return;
            }

            if (OnCollisionExit != null)
            {
                OnCollisionExit((TOther)other);
            }
        }
    }
}
