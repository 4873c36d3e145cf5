/*
 * Debug panel that shows the name of the current game state and offers a back button. The label is
 * set when the state system initializes and after every transition, where only the destination
 * state is used. Both subscriptions are added in Init and never removed. Visibility follows the
 * runtime context's debug-panel flag.
 */
using Braravex.Core;
using Braravex.Extensions;
using Braravex.Core.UI;
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
    public class PnlDebugShowGameState : UIPanel
    {
        public override bool IsAlwaysVisible { get { return Main.GetSystem<RuntimeContextSystem>().Context.ShowDebugPanels; } }


        private const bool IS_ACTIVE = false;
        private Text txtLabel;

        public override void Init()
        {
            base.Init();

            // The source state and trigger are ignored; only the destination is shown.
            Main.GetSystem<GameStateSystem>().OnGameStateTransition += (GameState source, GameState destination, GameStateTrigger trigger) =>
            {
                HandleOnGameStateBecomeActive(destination);
            };

            Main.GetSystem<GameStateSystem>().OnInitialized += HandleOnGameStateBecomeActive;


            var btnBack = FindComponent<Button>("BtnBack");
            btnBack.onClick.AddListener(() =>
            {
                // Fires the state system's generic back trigger rather than a driving range
                // specific one.
                Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK);
            });

            this.txtLabel = FindComponent<Text>("TxtGameStateName");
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
