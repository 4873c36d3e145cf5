/*
 * Component wrapper that builds a UITextAnimator for the first Text on this object or its
 * children, using the interval and cap settings from the Inspector, and drives it every frame.
 */
using Braravex.Core;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.Animation
{
    public class UITextAnimatorMB : MonoBehaviour
    {
        private UITextAnimator uiTextAnimator;

        [SerializeField]
        private float updateInterval = 0.01f;

        [SerializeField]
        private float updateIntervalAfterPunctuation = 0.2f;

        [SerializeField]
        private int maxChars = 1000;            

        public void AddText(string text)
        {
            // Callable only after Start has created the animator; the same holds for SetText.
            uiTextAnimator.AddText(text, false);
        }

        public void SetText(string text)
        {
            uiTextAnimator.SetText(text);
        }            

        private void Start()
        {
            Text text = this.gameObject.GetComponentInChildren<Text>();
            this.uiTextAnimator = new UITextAnimator(text, updateInterval, updateIntervalAfterPunctuation, maxChars, null, null);            
        }

        private void Update()
        {            
            this.uiTextAnimator.Update();
        }
    }

}
