/*
 * Marker component whose transform UISystem uses as the root for finding panels.
 */
using UnityEngine;

namespace Braravex.Core.UI
{
	public class UIRootTag : TagComponent
	{
		public UIRootTag ()
		{}
	}
}
