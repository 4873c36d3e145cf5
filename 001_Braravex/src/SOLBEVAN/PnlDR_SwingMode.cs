/*
 * While the driving range swing view is visible, pressing the shared swing button starts recording
 * and releasing it asks the recorder to finalize the swing. Each recorded swing then arrives
 * through the recorder's event and is handed to the driving range system for processing. All three
 * subscriptions are added in Show and removed in Hide, so a hidden panel neither records nor
 * processes swings.
 */
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.SOLBEVAN.UI;
using UnityEngine;
using Braravex.Engine.Map;
using System;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
    /// <summary>
    /// PnlDR_SwingMode is handles UI interaction in the Driving Range
    /// swing selection view
    /// </summary>
    public class PnlDR_SwingMode : UIPanel
    {
        private PnlSwingShared pnlSwingShared;        

        public override void Init()
        {
            base.Init();

            // The swing buttons live on a shared panel fetched once here; this panel only listens
            // to that panel's events.
            pnlSwingShared = Main.GetSystem<UISystem>().GetPanel<PnlSwingShared>(null);
        }

        public override void Show()
        {
            base.Show();

            pnlSwingShared.OnBtnSwingDown += HandleOnBtnSwingDown;
            pnlSwingShared.OnBtnSwingUp += HandleOnBtnSwingUp;

            Main.GetSystem<SwingRecorderSystem>().OnSwingRecorded += HandleOnSwingRecorded;
        }

        public override void Hide()
        {
            base.Hide();

            pnlSwingShared.OnBtnSwingDown -= HandleOnBtnSwingDown;
            pnlSwingShared.OnBtnSwingUp -= HandleOnBtnSwingUp;

            Main.GetSystem<SwingRecorderSystem>().OnSwingRecorded -= HandleOnSwingRecorded;
        }

        private void HandleOnBtnSwingDown(Button obj)
        {
            Debug.Log("HandleOnBtnSwingDown@PnlSwingShared");
            Main.GetSystem<SwingRecorderSystem>().StartRecording();
        }
        
        private void HandleOnBtnSwingUp(Button obj)
        {
            Debug.Log("HandleOnBtnSwingUp@PnlSwingShared");
            // Any resulting swing reaches this panel only through OnSwingRecorded, not as a return
            // value from this call.
            Main.GetSystem<SwingRecorderSystem>().TryFinalizeSwing();
        }
        
        public override void UpdateView()
        {
            base.UpdateView();
        }

        private void HandleOnMockEvaluateSwing()
        {
        }

        private void HandleOnSwingRecorded(RawSwing swing)
        {
            // This is the only point where recorded swings enter driving range processing from
            // this view.
            Main.GetSystem<DrivingRangeSystem>().ProcessSwing(swing);
        }
    }
}
