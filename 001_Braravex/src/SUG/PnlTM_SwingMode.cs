/*
 * Tournament swing screen that records a swing while the shared swing button is held and sends it
 * to the tournament system. Show subscribes to the button's down and up events and to the
 * recorder's swing-recorded event, and Hide removes them, so input only counts while the panel is
 * visible. Pressing starts recording and releasing tries to finalize. The recorded swing arrives
 * through OnSwingRecorded and is handed to ProcessSwing.
 */
using Braravex.Engine;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Braravex.SOLBEVAN;


namespace Braravex.SUG
{
    public class PnlTM_SwingMode : Braravex.Core.UI.UIPanel
    {
        PnlSwingShared pnlSwingShared;

        // [Initialization Groups]
        public override void Init()
        {
            base.Init();
            
            pnlSwingShared = Main.GetSystem<Braravex.Core.UI.UISystem>().GetPanel<PnlSwingShared>();
        }

        // [External Input Handling]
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

        void HandleOnBtnSwingDown(Button obj)
        {
            Main.GetSystem<SwingRecorderSystem>().StartRecording();
        }

        void HandleOnBtnSwingUp(Button obj)
        {
            var system = Main.GetSystem<SwingRecorderSystem>();
            // The loading overlay is shown only when finalizing succeeds, and it stays up until
            // ProcessSwing reports completion or an error.
            if(system.TryFinalizeSwing())
            {
                Main.GetSystem<LoadingOverlayDisplaySystem>().Show();
            }

        }

        // [PER FRAME UPDATING]
        public override void UpdateView()
        {
            base.UpdateView();
        }


        private void HandleOnSwingRecorded(RawSwing swing)
        {
            var tournamentModeControlSystem = Main.GetSystem<TournamentModeControlSystem>();

            tournamentModeControlSystem.ProcessSwing(
                swing, 
                OnProcessSwingComplete, 
                OnProcessSwingError);

        }

        private void OnProcessSwingError(Exception obj)
        {
            // Both outcomes only remove the overlay, and the swing result itself is not used here.
            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }

        private void OnProcessSwingComplete(SwingResult obj)
        {
            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
        }
    }
}
