/*
 * Declares the callback shape for requesting a fullscreen info popup with two button actions.
 */
using System;

namespace Braravex.SUG
{
	public delegate void ShowInfoFullscreenIntentHandler(BaseInfoFullscreenPopupData data,
		Action onBtn1Press,
		Action onBtn2Press);
}
