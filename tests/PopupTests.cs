/*
 * Tests the fullscreen popup, the compact and extended top bars, the loading overlay, the debug
 * panels, sound channels, sharing and the connection checker, and the rules InfoPanelDisplaySystem
 * uses to choose which popup or bar to show. Most tests start the game with helpers imported from
 * MenuTests (StartAtLogin, ToMainMenu, UI, Click), then advance it with Harness.Step, Run and
 * RunUntil before reading panel children. The Text, Shown and Icon helpers read those children by
 * path. The last test builds an InfoPanelDisplaySystem on its own and only counts the intent
 * events it raises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.Core;
using Braravex.Engine.Map;
using Braravex.SOLBEVAN;
using Braravex.SOLBEVAN.UI;
using Braravex.SUG;
using Braravex.SUG.Networking;
using Braravex.SUG.Systems;
using Braravex.SUG.TM;
using Braravex.SUG.UI;
using Braravex.Unity.Engine.Audio;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;
using static Braravex.Tests.MenuTests;

namespace Braravex.Tests
{
    public class PopupTests
    {
        /// <summary>The popup panel and the two bars, with the children they look up (TournamentTests adds them too).</summary>
        internal static void PopupPanels(Transform root)
        {
            // Each tuple gives a child path under the panel and the component that child must
            // carry, so the panel code and the helpers below can find it.
            AccountTests.Popup(root);
            Harness.Panel<PnlInfo_Top_Compact>(root, ("TxtBody", typeof(Text)));
            Harness.Panel<PnlInfo_Top_Extended>(root, ("BtnConfirm", typeof(Button)), ("BtnConfirm/TxtLabel", typeof(Text)),
                ("ImgBGOverlay", typeof(Image)), ("TxtBody", typeof(Text)), ("ImgIcon", typeof(Image)));
        }

        /// <summary>
        /// A wrong path makes Transform.Find return null, so the test fails with a
        /// NullReferenceException instead of an assertion message.
        /// </summary>
        private static string Text(Component panel, string path)
        {
            return panel.transform.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// activeSelf is the child's own flag, so it can be true even while the panel above it is
        /// inactive.
        /// </summary>
        private static bool Shown(Component panel, string path)
        {
            return panel.transform.Find(path).gameObject.activeSelf;
        }

        /// <summary>
        /// Icons are compared by sprite name; a child with no sprite throws here.
        /// </summary>
        private static string Icon(Component panel, string path = "ImgIcon")
        {
            return panel.transform.Find(path).GetComponent<Image>().sprite.name;
        }

        [Fact]
        public void APushNotificationShowsAPopupOverTheCurrentScreen()
        {
            StartAtLogin(PopupPanels);
            ToMainMenu();
            var popup = UI<PnlFullscreenPopup>();

            // The first push, with no data and false as its last argument, leaves the popup
            // closed; the second, with true and a title entry, opens it over the main menu with
            // that title as its header.
            OneSignal.StandInReceive("Basel opens tomorrow", null, false);
            Harness.Step();
            Assert.False(popup.IsActive);

            OneSignal.StandInReceive("Basel opens tomorrow", new Dictionary<string, object> { { "title", "Basel" } }, true);
            Harness.Step();
            Assert.True(popup.IsActive && UI<PnlMainMenu>().IsActive);
            Assert.Equal("Basel", Text(popup, "TxtHeader"));
            Assert.Equal("Basel opens tomorrow", Text(popup, "TxtBody"));
            Assert.Equal("Power-Up_900x900", Icon(popup));
            // A push offers only the proceed button, labelled OK.
            Assert.True(Shown(popup, "BtnProceed") && !Shown(popup, "BtnOptional"));
            Assert.Equal("OK", Text(popup, "BtnProceed/TxtLabel"));

            // OK closes it; a push without a title is headed by the app's name.
            Click(popup, "BtnProceed");
            Assert.False(popup.IsActive);
            OneSignal.StandInReceive("Lugano is over", null, true);
            Harness.Step();
            Assert.Equal(Application.productName, Text(popup, "TxtHeader"));
        }

        [Fact]
        public void PopupsAndBarsShowOverTheScreenAndCloseThroughTheirButtons()
        {
            StartAtLogin(PopupPanels);
            ToMainMenu();
            var popup = UI<PnlFullscreenPopup>();
            var info = Harness.System<InfoPanelDisplaySystem>();

            // A game event: asking to retry a swing offers Back and Reset ball.
            Harness.System<TournamentModeControlSystem>().RetrySwing();
            // The popup opens with no frame step, and the main menu stays active beneath it.
            Assert.True(popup.IsActive && UI<PnlMainMenu>().IsActive);
            Assert.Equal("T_Icon_BallVerloren", Icon(popup));
            Assert.Equal("Where is your ball?", Text(popup, "TxtHeader"));
            Assert.Equal("Back", Text(popup, "BtnProceed/TxtLabel"));
            Assert.Equal("Reset ball", Text(popup, "BtnOptional/TxtLabel"));

            // A failed request nobody handles drops the loading overlay and puts the (more important) connection popup on top.
            Harness.System<LoadingOverlayDisplaySystem>().Show();
            // answers counts success callbacks; the request built with 999 must fail, so the count
            // has to stay 0.
            int answers = 0;
            Harness.System<SUGDataProvider>().Request<TournamentData>(new GetTournamentInfo(999), data => answers++);
            // RunUntil advances time until the popup shows the connection icon, with a limit of 10
            // and a label used if it never does.
            Harness.RunUntil(() => Icon(popup) == "T_Icon_Internet", 10, "the connection popup");
            // Another half second gives a late callback or overlay change time to appear before
            // the checks.
            Harness.Run(0.5f);
            Assert.Equal(0, answers); // the failure is not also handed on as an answer
            Assert.False(UI<PnlLoadingOverlay>().IsActive);
            // The connection popup offers a single button.
            Assert.False(Shown(popup, "BtnOptional"));
            Click(popup, "BtnProceed");
            Assert.False(popup.IsActive);

            // The disabled no-internet warning takes its popup away.
            info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET);
            Assert.True(popup.IsActive);
            Harness.System<NoInternetWarningDisplaySystem>().SetEnabled(false);
            Assert.False(popup.IsActive);

            // The compact bar closes when tapped.
            var compact = UI<PnlInfo_Top_Compact>();
            Assert.True(info.TryShowInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL));
            Assert.True(compact.IsActive && UI<PnlMainMenu>().IsActive);
            Assert.Equal(InfoTopDataType.COMPACT_GO_TO_BALL.Body, Text(compact, "TxtBody"));
            // A null pointer event is passed; the tap alone closes the bar.
            compact.OnPointerClick(null);
            Assert.False(compact.IsActive);
            // The same bar is accepted again after closing, so closing also frees its slot.
            Assert.True(info.TryShowInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL));

            // The extended bar, with its dimming overlay, runs its action and closes.
            var extended = UI<PnlInfo_Top_Extended>();
            bool locked = false;
            // In the last test a bar ranked 4000 is refused while one ranked 5000 shows; the last
            // argument here is true, and the dimming overlay is asserted right after.
            Assert.True(info.TryShowInfoTopExtended(new InfoTopExtendedData(5000, Braravex.SUG.EventType.INFO, "Hole 3", SOLBEVANLoc._4_0_BTN_TG_LOCK, "Zielloch_440x440", true), () => locked = true));
            Assert.True(extended.IsActive && Shown(extended, "ImgBGOverlay"));
            Assert.Equal("Hole 3", Text(extended, "TxtBody"));
            Assert.Equal("Zielloch_440x440", Icon(extended));
            Click(extended, "BtnConfirm");
            Assert.True(locked);
            Assert.False(extended.IsActive);
        }

        [Fact]
        public void TheLoadingOverlayStaysOverTransitionsUntilHiddenOrThirtySecondsAfterTheLastShow()
        {
            // Only the terms panel, with its back button, is added for this test.
            StartAtLogin(root => Harness.Panel<PnlTerms>(root, ("BtnBack", typeof(Button))));
            var overlay = UI<PnlLoadingOverlay>();
            var loading = Harness.System<LoadingOverlayDisplaySystem>();
            var states = Harness.System<GameStateSystem>();
            states.Fire(SUGGameStateTriggers.ON_GOTO_CREATE_USER);

            loading.Show();
            Assert.True(overlay.IsActive);
            states.Fire(SUGGameStateTriggers.ON_GOTO_TERMS);
            // The overlay stays up through the state change, while PnlTerms becomes active beneath
            // it.
            Assert.True(overlay.IsActive && UI<PnlTerms>().IsActive);
            loading.Hide();
            Assert.False(overlay.IsActive);

            // Trace: Show at t=0, Show again at t=20, then 29 more seconds reach t=49, which is 29
            // s after the last Show, so the overlay is still active; 2 more reach t=51, past 30 s
            // from the last Show. The timeout therefore restarts on each Show, not from the first.
            loading.Show();
            Harness.Run(20);
            loading.Show();
            Harness.Run(29);
            Assert.True(overlay.IsActive);
            Harness.Run(2);
            Assert.False(overlay.IsActive);
        }

        [Fact]
        public void TheDebugPanelsShowStateLocationAndContextInTheEditorOnly()
        {
            // Kept in a variable because the test starts the game twice with the same panels.
            Action<Transform> panels = root =>
            {
                Harness.Panel<PnlDebugShowGameState>(root, ("BtnBack", typeof(Button)), ("TxtGameStateName", typeof(Text)));
                // The GPS panel's seven text children plus its close button, built as (path, type)
                // tuples.
                Harness.Panel<PnlDebugShowGPS>(root, new[] { "TxtStatus", "TxtDirectStatus", "TxtIsLocated", "TxtGeoPoint",
                    "TxtTimeSinceLastTimestamp", "TxtGPSMarker", "TxtIsLocked" }.Select(n => (n, typeof(Text))).Append(("BtnClose", typeof(Button))).ToArray());
                Harness.Panel<PnlDebugShowRuntimeContext>(root, ("TxtLabel", typeof(Text)));
            };
            StartAtLogin(panels);
            var state = UI<PnlDebugShowGameState>();
            var gps = UI<PnlDebugShowGPS>();
            Assert.True(state.IsActive && gps.IsActive && UI<PnlDebugShowRuntimeContext>().IsActive);
            // In the editor all three panels are active, the context label reads
            // DEV_THROWAWAY_USERS and the state panel names the login state.
            Assert.Equal("DEV_THROWAWAY_USERS", Text(UI<PnlDebugShowRuntimeContext>(), "TxtLabel"));
            Assert.Equal("S_0_2_LOGIN", Text(state, "TxtGameStateName"));

            // Its back button goes back; the GPS texts follow the (keyboard) location.
            Harness.System<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_CREATE_USER);
            Assert.Equal("S_0_3_CREATE_USER", Text(state, "TxtGameStateName"));
            // The back button returns from the create-user state to login.
            Click(state, "BtnBack");
            Assert.Equal("S_0_2_LOGIN", Text(state, "TxtGameStateName"));
            var location = Harness.System<LocationInputProvider>();
            // The GPS texts report a location after a little more than a second.
            Harness.Run(1.1f);
            Assert.Equal("IsLocated: True", Text(gps, "TxtIsLocated"));
            GeoPoint before = location.CurrentLocation;
            Assert.Equal(before.ToCoordinateString(5), Text(gps, "TxtGeoPoint"));
            // Holding W for two seconds raises Latitude, and the GeoPoint text follows it at five
            // decimals.
            Input.SetKey(KeyCode.W, true);
            Harness.Run(2);
            Input.SetKey(KeyCode.W, false);
            Assert.True(location.CurrentLocation.Latitude > before.Latitude);
            Assert.Equal(location.CurrentLocation.ToCoordinateString(5), Text(gps, "TxtGeoPoint"));
            Click(gps, "BtnClose");
            Assert.False(gps.IsActive);

            // A device build (RELEASE_TM) hides them.
            Reset();
            // IsEditor is set to false after Reset and before Harness.Start, so the new start
            // takes the non-editor path.
            EngineStandIn.IsEditor = false;
            Harness.Start(panels);
            Assert.False(UI<PnlDebugShowGameState>().IsActive || UI<PnlDebugShowGPS>().IsActive || UI<PnlDebugShowRuntimeContext>().IsActive);
            // The context panel is inactive, yet its label still reads RELEASE_TM.
            Assert.Equal("RELEASE_TM", Text(UI<PnlDebugShowRuntimeContext>(), "TxtLabel"));
        }

        [Fact]
        public void EachSoundEventPlaysItsClipOnAFreeChannel()
        {
            StartAtLogin(PopupPanels);
            ToMainMenu();
            var info = Harness.System<InfoPanelDisplaySystem>();
            // Every AudioSource under the AudioSystem object is one channel; 16 are expected.
            var sources = GameObject.Find("AudioSystem").GetComponentsInChildren<AudioSource>();
            // Lists the clip names of the sources that are playing, in the order the sources were
            // found.
            string[] playing() => sources.Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
            Assert.Equal(16, sources.Length);
            Assert.Empty(playing());

            // A button of the shown screen clicks; each popup type has its sound.
            Click(UI<PnlMainMenu>(), "BtnSmartLogo");
            info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS);
            info.HideInfoFullscreen();
            info.TryShowInfoFullscreen(InfoFullscreenPopupType.CLUB_COLLECTED);
            info.HideInfoFullscreen();
            info.TryShowInfoFullscreen(InfoFullscreenPopupType.SAFETY_FIRST);
            // Four channels play at once: click from the button, then warning for NO_GPS, success
            // for CLUB_COLLECTED and info for SAFETY_FIRST, each at volume and pitch 1.
            Assert.Equal(new[] { "click", "warning", "success", "info" }, playing());
            Assert.All(sources.Where(s => s.isPlaying), s => Assert.Equal((1f, 1f), (s.volume, s.pitch)));

            // A refused popup plays nothing; the channels are free again once the clips are over.
            Assert.False(info.TryShowInfoFullscreen(InfoFullscreenPopupType.HOLE_IN_ONE));
            Assert.Equal(4, playing().Length);
            // After 1.1 s the clips used here have ended, and every source has its clip cleared.
            Harness.Run(1.1f);
            Assert.Empty(playing());
            Assert.All(sources, s => Assert.Null(s.clip));

            // A clip at half pitch plays for two seconds and keeps its channel that long.
            Harness.System<SoundSystem>().TryPlay(new SoundClip(new SoundResource("click")).SetPitch(0.5f));
            Harness.Run(1.5f);
            Assert.Equal(new[] { "click" }, playing());
            Harness.Run(0.6f);
            Assert.Empty(playing());
            Assert.Equal(0, Harness.System<SoundSystem>().ActiveSourceCount);
        }

        [Fact]
        public void SharingShowsTheShareSheetAndReportsWhenItIsClosed()
        {
            StartAtLogin(null);
            bool done = false;
            // The true argument goes with the attached screenshot; the callback is not called
            // during ShareAll, only after the next Step.
            Harness.System<SocialShareSystem>().ShareAll("I hit 3 of 4 targets", () => done = true, true);
            var sheet = Assert.IsType<ShareSheet>(NPBinding.Sharing.LastShownView);
            Assert.Equal("I hit 3 of 4 targets", sheet.Text);
            Assert.True(sheet.IsScreenShotAttached);
            Assert.False(done);
            Harness.Step();
            Assert.True(done);

            // Without the third argument the sheet has no screenshot.
            Harness.System<SocialShareSystem>().ShareAll("Hole 2 in 3", () => { });
            Assert.False(((ShareSheet)NPBinding.Sharing.LastShownView).IsScreenShotAttached);
        }

        [Fact]
        public void TheEnabledConnectionCheckKeepsReportingWhetherItsHostIsReachable()
        {
            StartAtLogin(PopupPanels);
            bool resolves;
            // The expected result comes from a DNS lookup of a fixed host on this machine; a
            // SocketException counts as unreachable.
            try { System.Net.Dns.GetHostEntry("google.ch"); resolves = true; }
            catch (System.Net.Sockets.SocketException) { resolves = false; }
            var checker = Harness.System<SUGNetworkConnectionCheckerSystem>();
            var reports = new List<bool>();
            checker.OnNetworkStatusChanged += reports.Add;
            // With the warning display enabled, an unreachable host also opens the fullscreen
            // popup.
            Harness.System<NoInternetWarningDisplaySystem>().SetEnabled(true);
            checker.SetEnabled(true);

            // Twelve seconds leave room for at least two reports.
            Harness.Run(12);
            Assert.True(reports.Count >= 2, "checked every five seconds");
            Assert.All(reports, available => Assert.Equal(resolves, available));
            Assert.Equal(resolves, checker.InternetAvailable);
            Assert.Equal(!resolves, UI<PnlFullscreenPopup>().IsActive);
        }

        [Fact]
        public void PopupSlotsKeepTheMoreImportantItemAndIgnoreStaleHides()
        {
            // Built directly, with no game running, so only its intent events are observed.
            var info = new InfoPanelDisplaySystem();
            var shown = new List<InfoData>();
            info.OnShowInfoFullscreenIntent += (data, a, b) => shown.Add(data);
            info.OnShowInfoTopCompactIntent += shown.Add;
            info.OnShowInfoTopExtendedIntent += (data, a) => shown.Add(data);

            // Fullscreen: the same one again and less important ones are refused; equal ones replace it.
            Assert.True(info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS));
            Assert.False(info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS));
            Assert.False(info.TryShowInfoFullscreen(InfoFullscreenPopupType.SAFETY_FIRST));
            Assert.True(info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_GPS_DR_GATE));
            Assert.True(info.TryShowInfoFullscreen(InfoFullscreenPopupType.SERVER_DOWN));
            // A hide names the item it expects; once that item is no longer shown, the hide
            // returns false and the current popup stays.
            Assert.False(info.TryHideInfoFullscreen(InfoFullscreenPopupType.NO_GPS_DR_GATE));
            Assert.False(info.TryShowInfoFullscreen(InfoFullscreenPopupType.NO_INTERNET));
            Assert.True(info.TryHideInfoFullscreen(InfoFullscreenPopupType.SERVER_DOWN));
            Assert.True(info.TryShowInfoFullscreen(InfoFullscreenPopupType.SAFETY_FIRST));
            // HideInfoFullscreen clears whatever is shown, so HOLE_IN_ONE is accepted afterwards.
            info.HideInfoFullscreen();
            Assert.True(info.TryShowInfoFullscreen(InfoFullscreenPopupType.HOLE_IN_ONE));

            // The bars follow the same rules.
            var minor = new InfoTopCompactData(500, Braravex.SUG.EventType.INFO, SOLBEVANLoc._BTN_OK);
            Assert.True(info.TryShowInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL));
            Assert.False(info.TryShowInfoTopCompact(minor));
            Assert.True(info.TryShowInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_TARGET_HOLE));
            Assert.False(info.TryHideInfoTopCompact(InfoTopDataType.COMPACT_GO_TO_BALL));
            Assert.True(info.TryHideInfoTopCompact(InfoTopDataType.COMPACT_CHOOSE_TARGET_HOLE));
            Assert.True(info.TryShowInfoTopCompact(minor));
            var hole = new InfoTopExtendedData(5000, Braravex.SUG.EventType.INFO, "Hole 1", SOLBEVANLoc._4_0_BTN_TG_LOCK, "Zielloch_440x440", false);
            var less = new InfoTopExtendedData(4000, Braravex.SUG.EventType.INFO, "Hole 2", SOLBEVANLoc._4_0_BTN_TG_LOCK, "Zielloch_440x440", false);
            Assert.True(info.TryShowInfoTopExtended(hole, () => { }));
            Assert.False(info.TryShowInfoTopExtended(less, () => { }));
            // Once the extended bar is hidden, the lower-ranked one is accepted.
            info.HideInfoTopExtended();
            Assert.True(info.TryShowInfoTopExtended(less, () => { }));

            // Ten intents match the ten accepted shows (five fullscreen, three compact, two
            // extended); refused shows raise none.
            Assert.Equal(10, shown.Count);
        }
    }
}
