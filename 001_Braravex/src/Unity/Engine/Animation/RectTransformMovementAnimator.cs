/*
 * Moves a RectTransform's anchors from a start pair to a target pair over a set time, after an
 * optional delay. The owner must call Update every frame; Play only stores the settings and the
 * start time. The completion callback runs once, when the anchors reach the target.
 */
using System;
using LorriDex.Engine;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
	public class RectTransformMovementAnimator
	{		
		private	Action onAnimationComplete;
		private bool isPlaying;

		private float animationStartTime;

		private Vector2 startAnchorMin;
		private Vector2 startAnchorMax;

		private Vector2 targetAnchorMin;
		private Vector2 targetAnchorMax;

		private float animationDuration;
		private float initialDelay;

		private RectTransform rectTransform;


		public RectTransformMovementAnimator ()
		{
		}


		/// <summary>
		/// Starts from the anchors the transform has now.
		/// </summary>
		public void Play(RectTransform rectTransform, Vector2 targetAnchorMin, Vector2 targetAnchorMax, float initialDelay, float animationDuration, Action onAnimationComplete){
			Vector2 currAnchorMin = rectTransform.anchorMin;
			Vector2 currAnchorMax = rectTransform.anchorMax;

			Play(rectTransform, currAnchorMin, currAnchorMax, targetAnchorMin, targetAnchorMax, initialDelay, animationDuration, onAnimationComplete);
		}

		public void Play(RectTransform rectTransform, Vector2 startAnchorMin, Vector2 startAnchorMax, Vector2 targetAnchorMin, Vector2 targetAnchorMax, float initialDelay, float animationDuration, Action onAnimationComplete){
			this.rectTransform = rectTransform;

			this.isPlaying = true;
			
			this.onAnimationComplete = onAnimationComplete;

			this.startAnchorMin = startAnchorMin;
			this.startAnchorMax = startAnchorMax;
						
			this.targetAnchorMin = targetAnchorMin;
			this.targetAnchorMax = targetAnchorMax;
			
			this.animationDuration = animationDuration;
		
			this.initialDelay = initialDelay;

			// The start is shifted by the delay, so during the delay the elapsed fraction is
			// negative and clamps to 0.
			this.animationStartTime = CustomTime.Time + initialDelay;
		}

		public void Update(){

			if(isPlaying == false) return;
			
			UpdateAnimation();
		}	

		private void UpdateAnimation(){
			// Fraction of the animation done. Example: start at 10 and duration 2; time 11 gives
			// 0.5 and the anchors sit halfway, and at 12 or later the fraction clamps to 1.
			float time = Mathf.Clamp01((CustomTime.Time - animationStartTime) / animationDuration);

			Vector2 currentMin = Vector2.Lerp(startAnchorMin, targetAnchorMin, time);
			Vector2 currentMax = Vector2.Lerp(startAnchorMax, targetAnchorMax, time);
			
			rectTransform.anchorMin = currentMin;
			rectTransform.anchorMax = currentMax;
			
			// Clamp01 returns exactly 1 once the end is reached, so the exact comparison stops
			// playback.
			if(time == 1) OnAnimationComplete();
		}

		private void OnAnimationComplete(){
			isPlaying = false;
			
			if(onAnimationComplete != null) onAnimationComplete();
		}


	}
}
