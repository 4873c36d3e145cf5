/*
 * Bridges Unity trigger callbacks, 3D and 2D, to entity-level enter and exit events. Each entity's
 * GameObject carries one of these components. When a trigger fires, the handler finds the other
 * side's handler in the collider's parents and reports the contact to both, passing each one the
 * other's entity. Unity also calls the trigger on the other object, so each side would hear of a
 * contact twice; the per-frame sets drop the repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Braravex.Constants;
using Braravex.SUG.Constants;

namespace Braravex.Engine.CollisionSystem
{
    public class CollisionHandlerMB : MonoBehaviour
    {
        public delegate void CollisionHandler(IGameEntity collidable);

        public event CollisionHandler OnCollisionEnter;
        public event CollisionHandler OnCollisionExit;

        /// <summary>
        /// Entities already reported this frame, enters and exits apart, so an exit in the frame
        /// of its enter still gets through. The sets are cleared in LateUpdate.
        /// </summary>
        HashSet<IGameEntity> collisions = new HashSet<IGameEntity>();
        HashSet<IGameEntity> exits = new HashSet<IGameEntity>();

        private IGameEntity obj;

        /// <summary>
        /// Set by any report, so LateUpdate clears the sets only after a frame that used them.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Until this is called, other handlers receive null as this side's entity.
        /// </summary>
        public void SetObject(IGameEntity obj)
        {
            this.obj = obj;
        }

        /// <summary>
        /// Called by this handler's own trigger callbacks and by the other side's. Example: A and B
        /// touch; A's callback reports to B and then to A, and B's callback reports to A and then
        /// to B; the second report to each is found in the set and dropped.
        /// </summary>
        public void ReceiveOnCollisionEnter(CollisionHandlerMB other)
        {
            var otherObj = other.GetObject();

            if (collisions.Contains(otherObj))
            {
                return;
            }
            
            collisions.Add(otherObj);

            if (OnCollisionEnter != null)
            {
                OnCollisionEnter(otherObj);
            }

            isDirty = true;
        }

        public void ReceiveOnCollisionExit(CollisionHandlerMB other)
        {
            var otherObj = other.GetObject();

            if (exits.Contains(otherObj))
            {
                return;
            }
            
            exits.Add(otherObj);

            if (OnCollisionExit != null)
            {
                OnCollisionExit(otherObj);
            }

            isDirty = true;
        }

        void OnTriggerEnter(Collider coll)
        {
            // Only the other collider's tag is checked here; the other side's own callback checks
            // this one's tag.
            if (coll.tag == Constant.UnityEngine.Tags.NO_COLLISION)
            {
                return;
            }

            // Searches the collider's GameObject and its ancestors, so a child collider reports as
            // its parent's entity.
            var otherHandler = coll.GetComponentInParent<CollisionHandlerMB>();

            if (otherHandler == null)
            {
                return;
            }

            otherHandler.ReceiveOnCollisionEnter(this);
            ReceiveOnCollisionEnter(otherHandler);
        }

        void OnTriggerExit(Collider coll)
        {
            if (coll.tag == Constant.UnityEngine.Tags.NO_COLLISION)
            {
                return;
            }

            var otherHandler = coll.GetComponentInParent<CollisionHandlerMB>();

            if (otherHandler == null)
            {
                return;
            }

            otherHandler.ReceiveOnCollisionExit(this);
            ReceiveOnCollisionExit(otherHandler);
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == Constant.UnityEngine.Tags.NO_COLLISION)
            {
                return;
            }

            var otherHandler = coll.GetComponentInParent<CollisionHandlerMB>();

            if (otherHandler == null)
            {
                return;
            }

            otherHandler.ReceiveOnCollisionEnter(this);
            ReceiveOnCollisionEnter(otherHandler);
        }

        void OnTriggerExit2D(Collider2D coll)
        {
            if (coll.tag == Constant.UnityEngine.Tags.NO_COLLISION)
            {
                return;
            }

            var otherHandler = coll.GetComponentInParent<CollisionHandlerMB>();

            if (otherHandler == null)
            {
                return;
            }

            otherHandler.ReceiveOnCollisionExit(this);
            ReceiveOnCollisionExit(otherHandler);
        }

        private IGameEntity GetObject()
        {
            return obj;
        }

        /// <summary>
        /// Runs once per frame after all Update calls, so every physics step of the frame shares
        /// one set; a second enter from the same entity within one frame is dropped.
        /// </summary>
        void LateUpdate()
        {
            if (isDirty)
            {
                collisions.Clear();
                exits.Clear();
                isDirty = false;
            }
        }
    }
}
