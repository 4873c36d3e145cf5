/*
 * Splash screen panel whose Init, Show, Hide and UpdateView overrides only call the UIPanel base,
 * so the panel behaves exactly like a plain UIPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Unity.Engine;
using Braravex.Extensions;

namespace Braravex.SOLBEVAN {
    public class PnlSplashScreen : UIPanel {
        public PnlSplashScreen() : base() {
        }

        public override void Init() {
            base.Init();
        }

        public override void Show () {
            base.Show();
        }

        public override void Hide () {
            base.Hide();
        }

        public override void UpdateView () {
            base.UpdateView();
        }
    }
}
