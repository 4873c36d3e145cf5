/*
 * Swings a Transform's z rotation around an origin angle along a sine wave, driven by the owner
 * calling Update each frame while Play is in effect. PauseAtOrigin lets the swing continue until
 * it comes near the origin and then stops it there. StartWiggleCoroutine runs its own timed wiggle
 * apart from this state.
 */
using System.Collections;
using LorriDex.Engine;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
	public class RectTransformWiggleAnimator
	{
		private Transform rectTransform;

		private float interval;
		private float amplitude;
		private float phase;
		private float origin;

		private bool isPlaying;
		private bool doPauseAtOrigin;

		private float timeElapsed;

		public RectTransformWiggleAnimator (Transform rectTransform, float interval = 0f, float amplitude = 0f, float phase = 0f, float origin = 0f)
		{
			this.rectTransform = rectTransform;

			this.interval = interval;
			this.amplitude = amplitude;
			this.phase = phase;
			this.origin = origin;

			// Applies the angle for elapsed time 0 at once: origin plus amplitude times the sine
			// of phase over interval. Motion starts only with Play.
			UpdateRotation();
		}

		public void Update(){
			if(!isPlaying) 
				return;

			timeElapsed += CustomTime.DeltaTime;
			UpdateRotation();
		}

		private void UpdateRotation(){
			// Angle in degrees around origin. For example, amplitude 10 swings z between origin-10
			// and origin+10. An interval of 0 (the default) stays at origin instead of NaN.
			float zRotation = interval == 0f ? origin : origin + Mathf.Sin ((timeElapsed + phase) / interval) * amplitude;
			// Within 1 degree of the origin, the angle snaps to it and playback pauses; the flag
			// is cleared, so the next Play wiggles freely.
			if (doPauseAtOrigin && Mathf.Abs (zRotation - origin) < 1f) {
				doPauseAtOrigin = false;
				zRotation = origin;
				Pause ();
			}
			rectTransform.eulerAngles = new Vector3 (
				rectTransform.eulerAngles.x,
				rectTransform.eulerAngles.y,
				zRotation
			);
		}

		public void Play(){
			isPlaying = true;
		}

		public void Pause(){
			isPlaying = false;
		}

		public void PauseAtOrigin(){
			doPauseAtOrigin = true;
		}

		public IEnumerator StartWiggleCoroutine (float time) {
		
			// Uses a local counter, so the field's elapsed time is left unchanged; when time runs
			// out z is set to 0, not to origin.
			float timeElapsed = 0;

			while (timeElapsed < time) {

				timeElapsed += CustomTime.DeltaTime;

				float value = interval == 0f ? origin : (origin + Mathf.Sin ((timeElapsed + phase) / interval) * amplitude);

				rectTransform.eulerAngles = new Vector3
				(
					rectTransform.eulerAngles.x,
					rectTransform.eulerAngles.y,
					value
				);
				yield return null;
			}
			rectTransform.eulerAngles = new Vector3
			(
				rectTransform.eulerAngles.x,
				rectTransform.eulerAngles.y,
				0f
			);
		}

	}
}
