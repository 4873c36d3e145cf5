/*
 * Replay screen that plays back a replay once its data arrives. Show subscribes to the playback
 * system's data, start and end events and activates map control. Hide removes the same handlers,
 * cleans up playback and deactivates map control, so the handlers are attached only while the
 * panel is visible.
 */
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using System;
using UnityEngine;

namespace Braravex.SUG
{
    public class PnlTM_Replay : UIPanel
    {
        System.Random rnd;
        MapControlSystem mapControlSystem;

        // [Initialization Groups]
        public override void Init()
        {
            base.Init();

            rnd = new System.Random();

            mapControlSystem = Main.GetSystem<MapControlSystem>();
        }

        // [External Input Handling]
        public override void Show()
        {
            base.Show();

            ReplayPlaybackSystem playbackSystem = Main.GetSystem<ReplayPlaybackSystem>();

            // Data arrival is what starts playback, in PlaybackSystem_OnReplayDataReceived.
            playbackSystem.OnReplayDataReceived += PlaybackSystem_OnReplayDataReceived;
            playbackSystem.OnStartPlayback += HandleOnStartPlayback;
            playbackSystem.OnEndPlayback += PlaybackSystem_OnEndPlayback;

            // Map control is enabled only while the replay is showing and is switched off again in
            // Hide.
            mapControlSystem.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();


            ReplayPlaybackSystem playbackSystem = Main.GetSystem<ReplayPlaybackSystem>();

            playbackSystem.OnReplayDataReceived -= PlaybackSystem_OnReplayDataReceived;
            playbackSystem.OnStartPlayback -= HandleOnStartPlayback;
            playbackSystem.OnEndPlayback -= PlaybackSystem_OnEndPlayback;

            // Playback state is cleared each time the panel closes, after the handlers have been
            // removed.
            playbackSystem.CleanUp();

            mapControlSystem.SetActive(false);
        }

        // [PER FRAME UPDATING]
        public override void UpdateView()
        {
            base.UpdateView();
        }

        void HandleOnReplayComplete()
        {
        }

        void HandleOnStartPlayback(ReplayData data)
        {
        }

        // Triggered when the selected replay data arrives over the network.
        void PlaybackSystem_OnReplayDataReceived(ReplayData data)
        {
            // This start the playback.
            Main.GetSystem<ReplayPlaybackSystem>().StartPlayback();
        }


        // Triggered when the playback ends.
        void PlaybackSystem_OnEndPlayback(ReplayData data)
        {
            HandleOnReplayComplete();
        }
    }
}
