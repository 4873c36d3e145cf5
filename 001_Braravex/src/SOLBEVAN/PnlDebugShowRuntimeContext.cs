/*
 * Debug panel that shows the active runtime context's name, visible whenever that context enables
 * debug panels. The label is written once in Init, so the name shown is the context present at
 * initialization.
 */
using Braravex.Core;
using Braravex.Extensions;
using Braravex.Core.UI;
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
    public class PnlDebugShowRuntimeContext : UIPanel
    {
        public override bool IsAlwaysVisible { get { return Main.GetSystem<RuntimeContextSystem>().Context.ShowDebugPanels; } }

        private Text txtLabel;

        public override void Init()
        {
            base.Init();

            this.txtLabel = FindComponent<Text>("TxtLabel");
            // Not refreshed after Init; a later context change is not shown until the panel is
            // initialized again.
            this.txtLabel.text = Main.GetSystem<RuntimeContextSystem>().Context.Name;
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        void HandleOnGameStateBecomeActive(GameState gameState)
        {
            this.txtLabel.text = gameState.ToString();
        }
    }
}
