/*
 * Keeps the splash screen up until two things have happened, in either order: a successful
 * validation report and the minimum display time elapsing. Whichever of the two arrives second
 * fires the configured continue trigger.
 */
using Braravex.Core;
using Braravex.SUG.Networking;

namespace Braravex.SUG {
	public class SplashScreenDisplaySystem : ISystem {
		readonly GameStateTrigger continueTrigger;
		readonly float minDisplayTime;

		bool validationSuccessful;
		bool timerElapsed;
		bool CanContinue { get { return validationSuccessful && timerElapsed; } }

		public SplashScreenDisplaySystem(GameStateTrigger continueTrigger, float minDisplayTime) {
			this.continueTrigger = continueTrigger;
			this.minDisplayTime = minDisplayTime;
		}

		public void Tick()
		{ }

		public void PostInitialize() {
			Main.GetSystem<ValidationServerControlSystem>().OnValidationSuccessful += HandleOnValidationSuccessful;
			SlaveMB.Self.ExecuteDelayed(HandleOnTimerElapsed, minDisplayTime);
		}

		public void Reset() { }

		void HandleOnValidationSuccessful() {
			validationSuccessful = true;
			TryContinue();
		}	

		void HandleOnTimerElapsed() {
			timerElapsed = true;
			TryContinue();
		}

		/// <summary>
		/// Returns false while one condition is still missing; e.g. validation at 1 s with a 3 s
		/// minimum fires the trigger only at 3 s.
		/// </summary>
		bool TryContinue() {
			if(!CanContinue) {
				return false;
			}

			Main.GetSystem<GameStateSystem>().Fire(continueTrigger);
			return true;
		}
	}
}
