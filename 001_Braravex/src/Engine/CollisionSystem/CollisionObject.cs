/*
 * Base for collision handlers: finds or adds the CollisionHandlerMB on the entity's GameObject and
 * exposes it to subclasses, so all handlers built for one GameObject share one component.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem
{
    public class CollisionObject
    {
        private CollisionHandlerMB handlerMB;

        public CollisionObject(IGameEntity gameEntity)
        {
            var comp = gameEntity.GetGameObject().GetComponent<CollisionHandlerMB>();

            // SetObject runs only when the component is added here, so the first entity that
            // builds a handler for a GameObject is the one reported to others.
            if (comp == null)
            {
                comp = gameEntity.GetGameObject().AddComponent<CollisionHandlerMB>();
                comp.SetObject(gameEntity);
            }

            handlerMB = comp;
        }

        protected CollisionHandlerMB HandlerMB
        {
            get
            {
                return handlerMB;
            }
        }
    }
}
