/*
 * Opens native share dialogs through the VoxelBusters native plugins. Each public method builds a
 * composer, sets the message text and hands it to ShowShareView. ShowShareView anchors the popover
 * at the last touch, attaches a screenshot when asked and the composer supports it, then shows the
 * view.
 */
using System;
using Braravex.Core;
using VoxelBusters.NativePlugins;

namespace Braravex.SUG.Systems {

    public class SocialShareSystem : ISystem {

        public void PostInitialize() {}

        /// <summary>
        /// shareScreenShot defaults to false, so the generic share sheet sends only text unless a
        /// caller asks for the screenshot.
        /// </summary>
        public void ShareAll(string message, Action onSharingComplete, bool shareScreenShot = false) {
            ShareSheet shareSheet = new ShareSheet();
            shareSheet.Text = message;

            ShowShareView(
                shareSheet,
                shareScreenShot,
                onSharingComplete
            );
        }

        public void ShareOnFacebook(string message, Action onSharingComplete) {
            FBShareComposer shareSheet = new FBShareComposer();
            shareSheet.Text = message;

            ShowShareView(
                shareSheet,
                false,
                onSharingComplete
            );
        }

        public void ShareOnTwitter(string message, Action onSharingComplete) {
            TwitterShareComposer shareSheet = new TwitterShareComposer();
            shareSheet.Text = message;

            ShowShareView(
                shareSheet,
                false,
                onSharingComplete
            );
        }

        private void ShowShareView(IShareView share, bool shareScreenshot, Action onSharingComplete) {
            NPBinding.UI.SetPopoverPointAtLastTouchPosition();

            // Only composers that are a ShareImageUtility can carry a screenshot. The Facebook,
            // Twitter and WhatsApp paths always pass false here.
            if (shareScreenshot && share is ShareImageUtility) {
                (share as ShareImageUtility).AttachScreenShot();
            }

            NPBinding.Sharing.ShowView(
                share,
                new Sharing.SharingCompletion(
                    (eShareResult a) => {
                        // The callback runs for every share result, cancelled or not. It is called
                        // without a null check, so callers must pass one.
                        onSharingComplete();
                    }
                )
            );
        }

        public void ShareOnWhatsapp(string message, Action onSharingComplete) {
            WhatsAppShareComposer shareSheet = new WhatsAppShareComposer();
            shareSheet.Text = message;

            ShowShareView(
                shareSheet,
                false,
                onSharingComplete
            );
        }

        public void Reset() {}

        public void Tick() {}

    }

}
