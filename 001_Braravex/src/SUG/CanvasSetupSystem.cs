/*
 * Applies one render setup to the scene's canvases in PostInitialize. Every canvas found gets the
 * configured render mode and reference pixels per unit, and camera-space canvases are bound to
 * Camera.main. When the long constructor was used, each canvas also gets a CanvasScaler set to the
 * stored mode, reference resolution and match value. Tick and Reset do nothing.
 */
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG {
	public class CanvasSetupSystem : ISystem {
		readonly RenderMode canvasRenderMode;
		readonly int referencePixelsPerUnit;

		/// <summary>
		/// Chooses which constructor path applies; with the short constructor the scaler fields
		/// keep their defaults and existing CanvasScalers are left untouched.
		/// </summary>
		readonly bool useCanvasScaler = false;
		readonly CanvasScaler.ScaleMode canvasScalerMode;
		readonly CanvasScaler.ScreenMatchMode matchMode;
		readonly float referenceWidth;
		readonly float referenceHeight;
		readonly float matchWidthOrHeightValue;

		public CanvasSetupSystem(RenderMode canvasRenderMode, int referencePixelsPerUnit) {
			useCanvasScaler = false;
			this.canvasRenderMode = canvasRenderMode;
			this.referencePixelsPerUnit = referencePixelsPerUnit;
		}

		public CanvasSetupSystem(RenderMode canvasRenderMode, int referencePixelsPerUnit, CanvasScaler.ScaleMode canvasScalerMode, CanvasScaler.ScreenMatchMode matchMode, float referenceWidth, float referenceHeight, float matchWidthOrHeightValue) {
			useCanvasScaler = true;
			this.canvasRenderMode = canvasRenderMode;
			this.referencePixelsPerUnit = referencePixelsPerUnit;

			this.canvasScalerMode = canvasScalerMode;
			this.matchMode = matchMode;
			this.referenceWidth = referenceWidth;
			this.referenceHeight = referenceHeight;
			this.matchWidthOrHeightValue = matchWidthOrHeightValue;
		}


		public int ReferencePixelsPerUnit { get { return referencePixelsPerUnit; } }
		public float ReferenceWidth { get { return referenceWidth; } }
		public float ReferenceHeight { get { return referenceHeight; } }

		public void Tick()
		{ }

		public void PostInitialize() {
			Canvas[] canvases = Object.FindObjectsOfType<Canvas>();
			foreach(Canvas canvas in canvases) {
				canvas.renderMode = canvasRenderMode;
				canvas.referencePixelsPerUnit = referencePixelsPerUnit;
				// Checks the value just assigned, so only canvases switched to ScreenSpaceCamera
				// get a camera; if there is no main camera when this runs, the canvas gets null.
				if(canvas.renderMode == RenderMode.ScreenSpaceCamera) {
					canvas.worldCamera = Camera.main;
				}

				if(useCanvasScaler) {
					CanvasScaler canvasScaler = canvas.gameObject.GetOrAddComponent<CanvasScaler>();
					canvasScaler.uiScaleMode = canvasScalerMode;
					canvasScaler.screenMatchMode = matchMode;
					canvasScaler.referenceResolution = new Vector2(referenceWidth, referenceHeight);
					canvasScaler.matchWidthOrHeight = matchWidthOrHeightValue;
					canvasScaler.referencePixelsPerUnit = referencePixelsPerUnit;
				}
			}
		}

		public void Reset() {
		}
	}
}
