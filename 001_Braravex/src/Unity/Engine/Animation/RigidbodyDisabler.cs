/*
 * Makes every Rigidbody found on a GameObject and its children kinematic, and later restores each
 * one to the isKinematic value recorded when the disabler was built.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
    public class RigidbodyDisabler
    {
        private Dictionary<Rigidbody, bool> kinematicSettings;

        public RigidbodyDisabler(GameObject gameObject)
        {
            // Rigidbodies added later, or on children inactive at this point, are not covered.
            Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();

            kinematicSettings = new Dictionary<Rigidbody, bool>();
            foreach (Rigidbody rb in rigidbodies)
            {                
                kinematicSettings.Add(rb, rb.isKinematic);  
            }
        }

        public void Disable()
        {
            foreach (KeyValuePair<Rigidbody, bool> entry in kinematicSettings)
            {
                Rigidbody rb = entry.Key;
                rb.isKinematic = true;
            }
        }

        public void Enable()
        {
            foreach (KeyValuePair<Rigidbody, bool> entry in kinematicSettings)
            {
                Rigidbody rb = entry.Key;

                // Each body is put to sleep with zero velocity and zero drag before restoring, so
                // it resumes from rest.
                rb.Sleep();
                rb.velocity = Vector3.zero;
                rb.drag = 0;

                rb.isKinematic = entry.Value;
            }
        }
    }
}
