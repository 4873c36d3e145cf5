/*
 * Shows or hides the fullscreen no-internet popup whenever the network checker reports a status
 * change, as long as the warning is enabled; PostInitialize wires the listener and fetches the
 * popup display system.
 */
using Braravex.Core.UI;
using Braravex.SUG.Networking;

namespace Braravex.SUG {
	public class NoInternetWarningDisplaySystem : ISystem {

		InfoPanelDisplaySystem displaySystem;
		bool enabled;

		public NoInternetWarningDisplaySystem(bool startEnabled) {
			enabled = startEnabled;
		}

		#region ISystem implementation

		public void Tick() { }

		public void PostInitialize() {
			displaySystem = Main.GetSystem<InfoPanelDisplaySystem>();
			SUGNetworkConnectionCheckerSystem networkCheckerSystem = Main.GetSystem<SUGNetworkConnectionCheckerSystem>();
			networkCheckerSystem.OnNetworkStatusChanged += HandleOnNetworkStatusChanged;
		}

		/// <summary>
		/// Disabling hides the popup at once and needs PostInitialize to have run first; enabling
		/// shows nothing until the next status change.
		/// </summary>
		public void SetEnabled(bool enabled) {
			this.enabled = enabled;
			if(!this.enabled) {
				displaySystem.TryHideInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
			}
		}

		void HandleOnNetworkStatusChanged (bool status) {
			if(!enabled) { return; }

			if(status) {
				displaySystem.TryHideInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
			} else {
				displaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
			}
		}

		public void Reset() {}
		#endregion

	}
}
