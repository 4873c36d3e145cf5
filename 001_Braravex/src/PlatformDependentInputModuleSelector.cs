/*
 * When Start runs, turns on TouchInputModule and turns off StandaloneInputModule only on a mobile
 * device outside the editor, and does the reverse everywhere else.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Braravex
{
    public class PlatformDependentInputModuleSelector : MonoBehaviour
    {
        public PlatformDependentInputModuleSelector() {}

        private void Start()
        {
            // Both modules must be on this same GameObject, or setting enabled below fails.
            var touchInputModule = GetComponent<TouchInputModule>();
            var standaloneInputModule = GetComponent<StandaloneInputModule>();

            if (Application.isMobilePlatform && !Application.isEditor)
            {
                touchInputModule.enabled = true;
                standaloneInputModule.enabled = false;
            }
            else
            {
                touchInputModule.enabled = false;
                standaloneInputModule.enabled = true;
            }
        }
    }
}
