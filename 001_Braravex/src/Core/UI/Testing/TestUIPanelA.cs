/*
 * Test panel whose Init finds the buttons named BtnToTestB and BtnToTestC and makes their clicks
 * fire GOTO_B and GOTO_C on the registered GameStateSystem.
 */
using UnityEngine.UI;
using Braravex.Core.UI;
using Braravex.Core.Testing;

namespace Braravex.Core.UI.Testing
{
    public class TestUIPanelA : UIPanel
    {
        public override void Init()
        {
		    base.Init();

		    var btnToTestB = this.FindComponent<Button>("BtnToTestB");
            var btnToTestC = this.FindComponent<Button>("BtnToTestC");
            // Looked up once in Init, so the GameStateSystem must already be registered; both
            // click handlers keep this instance.
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            btnToTestB.onClick.AddListener(() => { gameStateSystem.Fire(TestGameStateTriggers.GOTO_B); });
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
