/*
 * Always-visible debug panel that shows the GameStateSystem's history stack and current state, and
 * offers a back button. Init finds its button and two texts by name, clears the texts, routes the
 * button to GoBack and subscribes to the stack and transition events. The texts therefore stay
 * empty until the first transition after Init.
 */
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using System.Collections.Generic;

namespace Braravex.Core.UI.Testing
{
    public class TestUIPanelGlobal : UIPanel
    {
        private Button btnBack;
        private Text txtUiStack;
        private Text txtCurrentState;

        public override bool IsAlwaysVisible { get { return true; } }

        public override void Init()
        {
            base.Init();

            btnBack = this.FindComponent<Button>("BtnBack");
            txtUiStack = this.FindComponent<Text>("TxtCallStack");
            txtCurrentState = this.FindComponent<Text>("TxtCurrentState");

            txtUiStack.text = string.Empty;
            txtCurrentState.text = string.Empty;

            btnBack.onClick.AddListener(this.Back);

            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            // SwitchState raises the stack event before the transition event, so within one move
            // the stack text updates first.
            gameStateSystem.OnGameStateStackUpdated += this.HandleOnUIStackUpdated;
            gameStateSystem.OnGameStateTransition += this.HandleOnGameStateTransition;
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

        private void Back()
        {
            // The system is looked up on each press rather than cached.
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            gameStateSystem.GoBack();
        }

        private void HandleOnUIStackUpdated(Stack<GameState> uiStack)
        {
            string stackAsString = uiStack.ToFormattedString();
            txtUiStack.text = stackAsString;
        }

        private void HandleOnGameStateTransition(GameState source, GameState destination, GameStateTrigger trigger)
        {
            // Shows the destination, which is the state the machine is in once the transition
            // completes.
            txtCurrentState.text = destination.Name;
        }
    }
}
