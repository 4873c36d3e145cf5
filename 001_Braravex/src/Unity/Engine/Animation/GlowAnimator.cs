/*
 * Pulses a SpriteRenderer's color between glowMin and glowMax every frame.
 */
using LorriDex.Engine;
using UnityEngine;

namespace Braravex.Unity.Engine.Animation
{
	public class GlowAnimator : MonoBehaviour
	{
		private const float GLOW_INTERVAL = 0.2f;

		private SpriteRenderer spriteRenderer;
		public Color32 glowMin;
		public Color32 glowMax;

		private void Start ()
		{
			spriteRenderer = GetComponent<SpriteRenderer> ();
		}

		private void Update ()
		{
			UpdateGlow ();	
		}

		private void UpdateGlow ()
		{
			// Maps the sine from -1..1 to 0..1; dividing time by 0.2 gives a full cycle every
			// 2π·0.2 ≈ 1.26 seconds.
			float time = 0.5f + Mathf.Sin(CustomTime.Time / GLOW_INTERVAL) * 0.5f;
			Color32 current = Color32.Lerp(this.glowMin, this.glowMax, time);
			this.spriteRenderer.color = current;
		}
	}
}
