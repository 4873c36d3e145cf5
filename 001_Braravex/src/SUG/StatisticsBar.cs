/*
 * Animates a single vertical bar to a fraction of its full height, fading its colour from
 * START_COLOR toward END_COLOR and counting a percentage label up alongside. The constructor takes
 * the bar's designed preferred height from the prefab as the full height and collapses the bar to
 * zero. Each SetValue call resets the bar to empty, kills the earlier tweens and starts new
 * height, colour and label tweens.
 */
using UnityEngine;
using Braravex.Extensions;
using UnityEngine.UI;

using DG.Tweening;

namespace Braravex.SUG
{
    namespace UI
    {
		public class StatisticsBar : UIWidget
        {
            // Variables
            // ------ -------------------------------------------------
            static readonly Color START_COLOR = new Color32(202, 190, 27, 255);
       		static readonly Color END_COLOR = new Color32(218, 74, 30, 255);

			const float MIN_TWEEN_DURATION = 1f;
			const float MAX_TWEEN_DURATION = 1.75f;

			const string PREFAB_PATH = "Prefabs/UI/Widgets/DRStatisticsOverall/PnlStatisticsBar";

			Text txtPercentageLabel;
			LayoutElement barLayoutElement;
       		float maxValue;
			float currentValue;
       		Image imgBar;
			Tween labelTween;
            // ------ -------------------------------------------------

            // Initialization
            // ------ -------------------------------------------------
            public StatisticsBar() : base(PREFAB_PATH)
            {
				this.txtPercentageLabel = Root.FindComponent<Text>("TxtPercentageLabel");
				this.barLayoutElement = Root.FindComponent<LayoutElement>("ImgBar");
				this.imgBar = Root.FindComponent<Image>("ImgBar");
				// Full-height reference: SetValue(1) grows the bar back to exactly this height.
				this.maxValue = this.barLayoutElement.preferredHeight;
				this.barLayoutElement.preferredHeight = 0f;
            }
            // ------ -------------------------------------------------
			public void SetValue(float value)
			{
				// Larger values animate longer: a value of 0.4 gives 1 + 0.75 * 0.4 = 1.3 seconds.
				float tweenDuration = MIN_TWEEN_DURATION + (MAX_TWEEN_DURATION - MIN_TWEEN_DURATION) * value;

				// Reset to empty first so a repeated call replays the animation from zero; the
				// earlier call's tweens are killed so they stop driving the bar.
				this.barLayoutElement.DOKill();
				this.imgBar.DOKill();
				if (this.labelTween != null) this.labelTween.Kill();
				this.barLayoutElement.preferredHeight = 0f;
				this.imgBar.color = START_COLOR;
				this.currentValue = 0f;
				this.UpdatePercentageLabel();

				// Color32.Lerp clamps its factor, so any value above 1 ends at END_COLOR.
				Color32 endColor = Color32.Lerp(START_COLOR, END_COLOR, value);
				this.barLayoutElement.DOPreferredSize(new Vector2(this.barLayoutElement.preferredWidth, this.maxValue * value), tweenDuration);
				this.imgBar.DOColor(endColor, tweenDuration);

				// The label tween starts 0.5 seconds after the bar and colour tweens and redraws
				// the text on every update, so it finishes half a second after them.
				this.labelTween = DOTween.To(() => this.currentValue, x => this.currentValue = x, value, tweenDuration).OnUpdate(() => 
				{
					this.UpdatePercentageLabel();
				}).SetDelay(0.5f);
			}
			// ------ -------------------------------------------------
			void UpdatePercentageLabel()
			{
				// Rounded to whole percent: 0.456 shows as "46 %".
				this.txtPercentageLabel.text = string.Format("{0} %", (currentValue * 100f).ToString("0"));
			}
			// ------ -------------------------------------------------
			// ------ -------------------------------------------------
        }
    }
}
