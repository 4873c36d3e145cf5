/*
 * When Start runs, destroys the inspector-assigned components that don't belong to the current
 * platform: the mobile ones in the editor and the editor ones on mobile. On other platforms both
 * sets stay.
 */
using UnityEngine;

namespace Braravex
{
    public class PlatformDependentComponentActivator : MonoBehaviour
    {
        [SerializeField]
        private Component[] editorComponents;

        [SerializeField]
        private Component[] mobileComponents;

        public PlatformDependentComponentActivator() {}

        private void Start()
        {
            if (Application.isEditor)
            {
                foreach (var component in this.mobileComponents)
                {
                    // Object.Destroy takes effect at the end of the frame, so these components
                    // still exist for the rest of this frame.
                    Object.Destroy(component);
                }
            }

            if (Application.isMobilePlatform)
            {
                foreach (var component in this.editorComponents)
                {
                    Object.Destroy(component);
                }
            }
        }
    }
}
