/*
 * Test panel whose Init connects the buttons named BtnToTestA and BtnToTestB to the GOTO_A and
 * GOTO_B triggers of the registered GameStateSystem.
 */
using UnityEngine.UI;
using Braravex.Core.UI;
using Braravex.Core.Testing;

namespace Braravex.Core.UI.Testing
{
    public class TestUIPanelC : UIPanel
    {
        public override void Init()
        {
		    base.Init();

            var btnToTestA = this.FindComponent<Button>("BtnToTestA");
            var btnToTestB = this.FindComponent<Button>("BtnToTestB");
            // Resolved a single time here and shared by the two click closures; Init throws if no
            // GameStateSystem is registered.
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            btnToTestA.onClick.AddListener(() => { gameStateSystem.Fire(TestGameStateTriggers.GOTO_A); });
            btnToTestB.onClick.AddListener(() => { gameStateSystem.Fire(TestGameStateTriggers.GOTO_B); });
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
