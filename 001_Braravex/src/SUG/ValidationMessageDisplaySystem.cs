/*
 * Turns validation and network failures into fullscreen info popups. Outdated version, missing
 * internet and a down server each show their own popup; validation success hides the last two,
 * while the outdated popup stays because no retry follows it. Any exception reported through the
 * NetworkDataProvider event also hides the loading overlay and shows the server-not-reachable
 * popup.
 */
using Braravex.SUG.Networking;
using Braravex.SUG.UI;
using System;
using UnityEngine;

namespace Braravex.SUG
{
    public class ValidationMessageDisplaySystem : ISystem
    {
        public ValidationMessageDisplaySystem()
        {
        }

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            var controlSystem = Main.GetSystem<ValidationServerControlSystem>();
            controlSystem.OnOutdatedVersionDetected += HandleOnOutdatedVersionDetected;
            controlSystem.OnNoInternetDetected += HandleOnNoInternetDetected;
            controlSystem.OnServerDownDetected += HandleOnServerDownDetected;
            controlSystem.OnValidationSuccessful += HandleOnValidationSuccessful;
            // Subscribed through the type name, so it is a static event shared by every
            // NetworkDataProvider.
            Braravex.Engine.Networking.NetworkDataProvider.OnUnhandledExceptionOccurred += OnUnhandledNetworkException;
        }

        private void OnUnhandledNetworkException(Exception obj)
        {
            Main.GetSystem<LoadingOverlayDisplaySystem>().Hide();
            Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(InfoFullscreenPopupType.SERVER_NOT_REACHABLE);
        }

        private void HandleOnServerDownDetected()
        {
            // Failed validations are retried every few seconds, so this is called again on each
            // failed attempt until one succeeds.
            Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(InfoFullscreenPopupType.SERVER_DOWN);
        }

        private void HandleOnNoInternetDetected()
        {
            Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
        }

        private void HandleOnOutdatedVersionDetected()
        {
            Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(InfoFullscreenPopupType.OUTDATED_VERSION);
        }

        private void HandleOnValidationSuccessful()
        {
            Main.GetSystem<InfoPanelDisplaySystem>().TryHideInfoFullscreen(InfoFullscreenPopupType.SERVER_DOWN);
            Main.GetSystem<InfoPanelDisplaySystem>().TryHideInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
        }

        public void Reset()
        {
        }

    }
}
