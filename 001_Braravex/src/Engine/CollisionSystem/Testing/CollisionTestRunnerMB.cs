/*
 * Test harness that creates four collision testing objects at Start and then moves each of them
 * every frame by calling its Update.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Braravex.Engine.CollisionSystem.Testing
{
    public class CollisionTestRunnerMB : MonoBehaviour
    {        
        private List<CollisionTestingObject> objects;
        
        private void Start()
        {
            objects = new List<CollisionTestingObject>()
            {
                new CollisionTestingObjectA(),
                new CollisionTestingObjectB(),
                new CollisionTestingObjectC(),
                new CollisionTestingObjectD()
            };
        }

        /// <summary>
        /// Unity calls Start before the first Update, so the list exists here.
        /// </summary>
        void Update()
        {
            foreach (var obj in objects)
            {
                obj.Update();
            }
        }
    }
}
