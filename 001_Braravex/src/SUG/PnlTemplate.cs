/*
 * A panel whose Init, Show, Hide and UpdateView overrides only call through to UIPanel, adding
 * nothing.
 */
using Braravex.Core.UI;
using Braravex.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG
{
	public class PnlTemplate : UIPanel
	{
		public override void Init()
		{
			base.Init();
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
