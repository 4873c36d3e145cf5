/*
 * A UISystem with logging enabled that binds panels A, B and C each to one test game state and
 * loads a global panel tied to no state, so no transition ever shows that panel.
 */
using UnityEngine;
using UnityEngine.UI;

using Braravex.Core.Testing;

namespace Braravex.Core.UI.Testing
{
	public class TestUISystem : UISystem
	{
		private UIPanel pnlA;
		private UIPanel pnlB;
		private UIPanel pnlC;

		private UIPanel pnlGlobal;

		public TestUISystem() : base(true)
		{}

		protected override void InitializePrimaryPanels()
		{
			base.InitializePrimaryPanels();

			pnlA = LoadPanel<TestUIPanelA>(TestGameStates.STATE_A);
			pnlB = LoadPanel<TestUIPanelB>(TestGameStates.STATE_B);
			pnlC = LoadPanel<TestUIPanelC>(TestGameStates.STATE_C);
			pnlGlobal = LoadPanel<TestUIPanelGlobal>();
		}
	}
}
