/*
 * Merges the evaluation events of the DR and TM swing mode systems and of the swing preview system
 * into one OnSwingEvaluated event. Listeners subscribe once, whichever source produced the data.
 */
using System;
using Braravex.Core;


namespace Braravex.SUG {

    public class SwingDataBroadcaster : ISystem {

        public event Action<SwingEvaluationData> OnSwingEvaluated;
        
        public void Tick() {}

        /// <summary>
        /// Subscribes a single time. All three source systems must already be registered with Main
        /// when this runs.
        /// </summary>
        public void PostInitialize() {
            
            DRSwingModeControlSystem singleplayerSwingModeControl = Main.GetSystem<DRSwingModeControlSystem>();
            singleplayerSwingModeControl.OnSwingEvaluated += HandleOnSwingEvaluated;

            TMSwingModeControlSystem multiplayerSwingModeControl = Main.GetSystem<TMSwingModeControlSystem>();
            multiplayerSwingModeControl.OnSwingEvaluated += HandleOnSwingEvaluated;

            SwingPreviewSystem previewSystem = Main.GetSystem<SwingPreviewSystem>();
            previewSystem.OnSwingPreviewTriggered += HandleOnSwingEvaluated;

        }

        public void Reset() {}

        private void HandleOnSwingEvaluated(SwingEvaluationData data) {
            if (OnSwingEvaluated != null) {
                OnSwingEvaluated(data);
            }
        }
    }

}
