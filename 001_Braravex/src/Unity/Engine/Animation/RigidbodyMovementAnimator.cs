/*
 * Moves a Rigidbody in a straight line from a start to a target position over a given time, after
 * an optional delay. It sets the position directly each time the owner calls Update. The
 * completion callback runs once, when the target is reached.
 */
using System;
using LorriDex.Engine;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
	public class RigidbodyMovementAnimator
	{		
		private	Action onAnimationComplete;
		private bool isPlaying;

		private float animationStartTime;

		private Vector3 startPosition;
		private Vector3 targetPosition;

		private float animationDuration;
		private float initialDelay;

		private Rigidbody rigidbody;

        private bool localSpace;

		public RigidbodyMovementAnimator ()
		{
		}

		public void Play(Rigidbody rigidbody, Vector3 targetPosition, float initialDelay, float animationDuration, Action onAnimationComplete){
			// Uses the body's current position as the start.
			Play(rigidbody, rigidbody.position, targetPosition, initialDelay, animationDuration, onAnimationComplete);
		}

		public void Play(Rigidbody rigidbody, Vector3 startPosition, Vector3 targetPosition, float initialDelay, float animationDuration, Action onAnimationComplete){
			this.rigidbody = rigidbody;

			this.isPlaying = true;
			
			this.onAnimationComplete = onAnimationComplete;

			this.startPosition = startPosition;
			this.targetPosition = targetPosition;
						
			this.animationDuration = animationDuration;
		
			this.initialDelay = initialDelay;

			this.animationStartTime = CustomTime.Time + initialDelay;

			// Snaps to the start position right away, so the body waits there during the delay.
			this.rigidbody.position = this.startPosition;
		}

		public void Update(){

			if(isPlaying == false) return;

			UpdateAnimation();
		}	

		private void UpdateAnimation(){
			// Example: delay 1 and duration 4, started at time 0; at time 3 the fraction is 0.5
			// and the body is midway.
			float time = Mathf.Clamp01((CustomTime.Time - animationStartTime) / animationDuration);
			Vector3 currentPos = Vector3.Lerp(startPosition, targetPosition, time);
			rigidbody.position = currentPos;

            if (time == 1) OnAnimationComplete();
		}

		private void OnAnimationComplete(){
			isPlaying = false;
			
			if(onAnimationComplete != null) onAnimationComplete();
		}


	}
}
