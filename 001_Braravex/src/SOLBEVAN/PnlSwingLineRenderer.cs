/*
 * During a replay, draws the most recently evaluated swing as lines inside PnlTop. The panel
 * remembers each swing that SwingDataBroadcaster reports. When ReplayPlaybackSystem starts a
 * playback, the widget animates that stored swing, and when the playback ends the widget is
 * cleared. UpdateView advances the widget each time the panel is updated.
 */
using Braravex.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Braravex.Extensions;
using Braravex.Core;
using Braravex.Unity.Engine;
using DG.Tweening;
using Vectrosity;
using Braravex.SOLBEVAN.UI;
using Braravex.SUG;
using Braravex.SUG.UI;

namespace Braravex.SOLBEVAN
{
	public class PnlSwingLineRenderer : UIPanel
	{
        private SwingLineRendererWidget widget;

        /// <summary>
        /// Latest evaluated swing; it stays null until the first OnSwingEvaluated event, and a
        /// playback starting before that passes null to Animate.
        /// </summary>
        private SwingEvaluationData swingData;

		public PnlSwingLineRenderer() : base() {
		}

		public override void Init ()
		{
			base.Init ();

            RectTransform pnlTop = FindComponent<RectTransform> ("PnlTop");
            widget = new SwingLineRendererWidget(pnlTop);

            SwingDataBroadcaster swingDataBroadcaster = Main.GetSystem<SwingDataBroadcaster>();
            swingDataBroadcaster.OnSwingEvaluated += HandleOnSwingEvaluated;

            ReplayPlaybackSystem replaySystem = Main.GetSystem<ReplayPlaybackSystem>();
            replaySystem.OnStartPlayback += HandleOnStartPlayback;
            replaySystem.OnEndPlayback += HandleOnEndPlayback;
		}

        /// <summary>
        /// The ReplayData argument is not used; the widget always animates the last evaluated swing
        /// rather than the replay's own data.
        /// </summary>
        private void HandleOnStartPlayback(ReplayData data) {
            widget.Animate(swingData);
        }

        private void HandleOnEndPlayback(ReplayData data) {
            widget.Clear();
        }

        private void HandleOnSwingEvaluated(SwingEvaluationData data) {
            swingData = data;
        }

		public override void Show ()
		{
			base.Show ();
		}

		public override void Hide ()
		{
			base.Hide ();
		}

		public override void UpdateView ()
		{
			base.UpdateView ();

            widget.Update();
        }
	}
}
