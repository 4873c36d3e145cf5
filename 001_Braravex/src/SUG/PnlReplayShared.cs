/*
 * Replay overlay panel driven by ReplayPlaybackSystem events. A start or restart disables the
 * Continue and Restart buttons and makes UpdateView pulse the overlay's alpha. An immediate end
 * re-enables them and sets the overlay fully opaque. Both buttons call the playback system and
 * lock themselves until the next end event.
 */
using Braravex.Unity.Engine;
using Braravex.Core.UI;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Braravex.SUG
{
	public class PnlReplayShared : UIPanel
	{
		private ReplayStatisticsWidget statisticsWidget;
		private ReplayPlaybackSystem playbackSystem;

		private Button btnRestartReplay;
		private Button btnContinue;
		private CanvasGroup cgpReplayOverlay;

		/// <summary>
		/// True from a start or restart event until an immediate-end event.
		/// </summary>
		private bool isReplayActive;

		public PnlReplayShared() { }

		public override void Init()
		{
			base.Init();

			playbackSystem = Main.GetSystem<ReplayPlaybackSystem>();
			playbackSystem.OnStartPlayback 					+= HandleOnStartPlayback;
			// A restart is handled exactly like a start.
			playbackSystem.OnRestartPlayback				+= HandleOnStartPlayback;
			playbackSystem.OnEndPlaybackImmediate			+= HandleOnEndPlaybackImmediate;


			RectTransform panelStats = FindComponent<RectTransform> ("PnlStatistics");
			statisticsWidget = new ReplayStatisticsWidget(panelStats);

			btnRestartReplay = FindComponent<Button>("BtnRestartReplay");
			btnRestartReplay.onClick.AddListener(HandleOnBtnRestartReplayPressed);

			btnContinue = FindComponent<Button>("BtnContinue");
			btnContinue.onClick.AddListener(HandleOnBtnContinuePressed);

			cgpReplayOverlay = FindComponent<CanvasGroup>("PnlReplayWindow");
		}

		public override void Show() {
			base.Show();
		}
		
		public override void Hide() {
			base.Hide();
		}
		
		public override void UpdateView() {
			base.UpdateView();

			if (isReplayActive)
			{
				// Sin ranges from -1 to 1, so alpha swings between 0.6 and 1.0, with a period of π
				// seconds (about 3.1 s).
				cgpReplayOverlay.alpha = 0.8f + 0.2f * Mathf.Sin(Time.time * 2);
			}
		}


		private void HandleOnBtnRestartReplayPressed()
		{
			playbackSystem.RestartPlayback();
			// Buttons stay locked until HandleOnEndPlaybackImmediate unlocks them.
			EnableInteraction(false);
		}

		private void HandleOnBtnContinuePressed()
		{
			playbackSystem.AcknowledgePlayback();
			EnableInteraction(false);
		}

		private void HandleOnStartPlayback(ReplayData replayData)
		{
			EnableInteraction(false);
			isReplayActive = true;
		}

		private void HandleOnEndPlaybackImmediate(ReplayData replayData)
		{
			EnableInteraction(true);
			isReplayActive = false;

			// Resets alpha so the overlay is not left partly transparent at whatever point the
			// pulse stopped.
			cgpReplayOverlay.alpha = 1;
		}

		private void EnableInteraction(bool enabled)
		{
			btnContinue.interactable = enabled;
			btnRestartReplay.interactable = enabled;
		}
	}
}
