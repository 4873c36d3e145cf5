/*
 * A UI panel marked as always visible; every override only passes through to the UIPanel base
 * behaviour.
 */
using Braravex.Core.UI;

namespace Braravex.SUG {
	public class PnlBackground : UIPanel {

		public override bool IsAlwaysVisible { get { return true; } }

		public override void Init() {
			base.Init();
		}

		public override void Show() {
			base.Show();
		}

		public override void Hide() {	
			base.Hide();
		}
		
		public override void UpdateView() {
			base.UpdateView();
		}
		
	}
}
