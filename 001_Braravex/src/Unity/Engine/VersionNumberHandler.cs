/*
 * Reports the running assembly's version in the log and can briefly overlay it on screen. Init
 * logs the version and, if asked, builds a screen-space canvas with one text element on a
 * GameObject kept across scene loads. It then starts a coroutine on a VersionNumberMB component
 * attached to that object, which destroys the object after the given number of seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

using Braravex.Extensions;

namespace Braravex.Unity.Engine
{
	/// <summary>
	/// Shows the version number if true specified.
	/// </summary>
	public static class VersionNumberHandler
	{
		#region Fields - Public

		public static string displayVersion;

		#endregion
		#region Fields - Private

		/// <summary>
		/// Filled lazily by VersionNumber from the executing assembly's name, then reused.
		/// </summary>
		private static string versionNumber;

		/// <summary>
		/// Holds the most recent overlay; a second Init before the first timer ends replaces it,
		/// and the first coroutine then destroys the newer object.
		/// </summary>
		private static GameObject uiObject;

		// Position relativ to the corner
		private static readonly Vector2 padding = new Vector2(0.01f, 0.01f);

		#endregion
		#region Properties

		public static string VersionNumber
		{
			get
			{
				if (versionNumber == null)
				{
					versionNumber = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				}

				return versionNumber;
			}
		}
		#endregion
		#region Init

		public static void Init(bool showVersionInformation, float duration = 10f, TextAnchor alignment = TextAnchor.UpperLeft)
		{
			showVersionInformation = showVersionInformation;

			Debug.Log(string.Format("Currently running version is {0}", VersionNumber));

			if (showVersionInformation)
			{
			    DrawVersionNumber(duration, alignment);
			}
		}

		private static void DrawVersionNumber(float duration, TextAnchor alignment)
		{
			uiObject = new GameObject("VersionNumber");
			// Kept through scene loads; only HideVersionNumberCo removes it.
			UnityEngine.Object.DontDestroyOnLoad(uiObject);

            #region CoroutineHolder

            var coroutineHolder = uiObject.AddComponent<VersionNumberMB>();

            #endregion

            #region Canvas

            var uiCanvas = uiObject.AddComponent<Canvas>();
			uiCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

			var canvasScaler = uiObject.AddComponent<CanvasScaler>();
			canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			// Matching fully on height against 1080 means a 2160-pixel-tall screen scales the UI
			// by 2, so font size 30 is drawn at twice that size.
			canvasScaler.matchWidthOrHeight = 1;
			canvasScaler.referenceResolution = new Vector2(1920f, 1080f);

			#endregion

			#region Background

			GameObject txtVersionNumberObject = new GameObject("TxtVersionNumber");

			txtVersionNumberObject.transform.SetParent(uiCanvas.transform);

			RectTransform txtVersionNumberRect = txtVersionNumberObject.AddComponent<RectTransform>();
			// Insets the text area by 1% of the canvas on each side: anchors run from (0.01, 0.01)
			// to (0.99, 0.99).
			txtVersionNumberRect.anchorMin = Vector2.zero + padding;
			txtVersionNumberRect.anchorMax = Vector2.one - padding;
			txtVersionNumberRect.StretchToAnchoredPosition();

			Text versionNumberText = txtVersionNumberObject.AddComponent<Text>();
			versionNumberText.text = VersionNumber;
			versionNumberText.fontSize = 30;
			// If this is not placed in the resources folder, Unity won't be able to load it in the build in some cases.
			versionNumberText.font = Resources.Load<Font>("OpenSansRegular");
			versionNumberText.alignment = alignment;
			
            #endregion

            #region Component

            // The coroutine runs on a component of the object it destroys, so it ends together
            // with the overlay.
            coroutineHolder.StartCoroutine(HideVersionNumberCo(duration));
			
            #endregion
        }

		private static IEnumerator HideVersionNumberCo(float duration)
		{
			yield return new WaitForSeconds(duration);
			UnityEngine.Object.Destroy(uiObject);
		}
		#endregion
    }
}
