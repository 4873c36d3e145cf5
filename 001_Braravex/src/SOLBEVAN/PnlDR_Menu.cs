/*
 * Main menu panel for the driving range. Each of its three buttons drives the shared game state
 * machine. Stats and Rules fire their triggers directly. Play first asks the location provider
 * whether it has a fix and, without one, shows a fullscreen no-GPS gate popup instead of starting.
 * Listeners are attached once in Init, and Show, Hide and UpdateView only defer to the base panel.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.SOLBEVAN.UI;
using Braravex.Extensions;
using Braravex.Engine;
using Braravex.SUG;

namespace Braravex.SOLBEVAN
{
    public class PnlDR_Menu : UIPanel
    {
        public override void Init()
        {
            base.Init();


            // Looked up once here and captured by the Stats and Rules lambdas, so those clicks
            // reuse this instance instead of fetching the system again.
            GameStateSystem gameStateSystem = Main.GetSystem<GameStateSystem>();
            var btnPlay = FindComponent<Button>("BtnPlay");
            btnPlay.onClick.AddListener(HandleOnBtnPlayPressed);


            var btnStats = FindComponent<Button>("BtnStats");
            btnStats.onClick.AddListener(
                () =>
                {
                    gameStateSystem.Fire(SUGGameStateTriggers.ON_GOTO_STATS);
                }
            );

            var btnRules = FindComponent<Button>("BtnRules");
            btnRules.onClick.AddListener(
                () =>
                {
                    gameStateSystem.Fire(SUGGameStateTriggers.ON_SHOW_TUTORIAL);
                }
            );
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        /// <summary>
        /// Play is gated on location: the game is started only when the provider reports IsLocated
        /// at the moment of the click, and the check is made again on every press.
        /// </summary>
        private void HandleOnBtnPlayPressed()
        {
            bool locationEnabled = Main.GetSystem<LocationInputProvider>().IsLocated;

            if (locationEnabled)
            {
                GameStateSystem system = Main.GetSystem<GameStateSystem>();
                system.Fire(SUGGameStateTriggers.ON_PLAY);
            }
            else
            {
                // Without a fix no trigger is fired, so the game state stays on this menu while
                // the gate popup is shown.
                InfoPanelDisplaySystem infoPopupDisplaySystem = Main.GetSystem<InfoPanelDisplaySystem>();
                infoPopupDisplaySystem.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS_DR_GATE, null, null);
            }

        }
    }
}
