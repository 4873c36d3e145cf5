/*
 * Test panel whose Init wires the buttons named BtnToTestA and BtnToTestC to fire GOTO_A and
 * GOTO_C on the registered GameStateSystem.
 */
using UnityEngine.UI;
using Braravex.Core.UI;
using Braravex.Core.Testing;

namespace Braravex.Core.UI.Testing
{
    public class TestUIPanelB : UIPanel
    {
        public override void Init()
        {
		    base.Init();

            var btnToTestA = this.FindComponent<Button>("BtnToTestA");
            var btnToTestC = this.FindComponent<Button>("BtnToTestC");
            // Fetched once during Init and captured by both handlers, so the system must be
            // registered before this panel initializes.
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            btnToTestA.onClick.AddListener(() => { gameStateSystem.Fire(TestGameStateTriggers.GOTO_A); });
            btnToTestC.onClick.AddListener(() => { gameStateSystem.Fire(TestGameStateTriggers.GOTO_C); });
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
    }
}
