/*
 * Replay panel that plays back a recorded round once its data arrives. Show puts up a loading
 * overlay, subscribes to the playback system's data, start and end events, and enables map
 * control. When data arrives, a 1.5-second delayed call hides the overlay and starts playback, so
 * the overlay covers the wait for data plus that delay. Hide undoes Show: it unsubscribes, asks
 * the playback system to clean up and disables map control. The start and end handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.SOLBEVAN.UI;
using System;
using Braravex.SUG;
using Braravex.SUG.UI;

namespace Braravex.SOLBEVAN
{
    public class PnlDR_Replay : UIPanel
    {
        private System.Random rnd;
        private MapControlSystem mapControlSystem;

        public override void Init()
        {
            base.Init();

            rnd = new System.Random();

            // Cached in Init because both Show and Hide toggle it.
            mapControlSystem = Main.GetSystem<MapControlSystem>();
        }

        public override void Show()
        {
            base.Show();

            ReplayPlaybackSystem playbackSystem = Main.GetSystem<ReplayPlaybackSystem>();
            Main.GetSystem<LoadingOverlayDisplaySystem>().Show(null);

            // Subscribed in Show and removed in Hide, so the handlers are attached only while the
            // panel is visible and repeated Show/Hide cycles do not stack duplicate handlers.
            playbackSystem.OnReplayDataReceived += PlaybackSystem_OnReplayDataReceived;
            playbackSystem.OnStartPlayback += HandleOnStartPlayback;
            playbackSystem.OnEndPlayback += PlaybackSystem_OnEndPlayback;

            mapControlSystem.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();

            ReplayPlaybackSystem playbackSystem = Main.GetSystem<ReplayPlaybackSystem>();
            playbackSystem.OnReplayDataReceived -= PlaybackSystem_OnReplayDataReceived;
            playbackSystem.OnStartPlayback -= HandleOnStartPlayback;
            playbackSystem.OnEndPlayback -= PlaybackSystem_OnEndPlayback;

            // Runs after the handlers are detached, so cleanup cannot trigger any of this panel's
            // callbacks.
            playbackSystem.CleanUp();

            mapControlSystem.SetActive(false);
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        private void HandleOnStartPlayback(ReplayData data)
        {
        }

        private void PlaybackSystem_OnReplayDataReceived(ReplayData data)
        {
            // The systems are fetched inside the delayed action rather than captured, so they are
            // resolved when the delay elapses.
            SlaveMB.Self.ExecuteDelayed(
                () =>
                {
                    Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
                    Main.GetSystem<ReplayPlaybackSystem>().StartPlayback();
                },
                1.5f
            );
        }

        private void PlaybackSystem_OnEndPlayback(ReplayData data)
        {
        }
    }
}
