/*
 * Exercises the driving range end to end through its panels and systems, with the test setting
 * device input (GPS fix, compass heading, accelerometer, mouse) and advancing frames through
 * Harness.Step, Run and RunUntil. Boot resets the harness directory, writes the save files
 * (settings, login and optional saved results), starts the game with the panels built by Panels,
 * and logs in up to the main menu. The helpers then follow the player's path: StartRound picks a
 * difficulty, SelectTarget taps a target and picks its club, and PlayBall aims, swings, watches
 * the replay and continues, so they must be called in that order. The login file contents are
 * cached in a static field and reused by every later Boot, which relies on the tests running one
 * at a time.
 */
using System;
using System.IO;
using System.Linq;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine.Input;
using Braravex.Engine.Map;
using Braravex.Engine.UI;
using Braravex.Extensions;
using Braravex.SOLBEVAN;
using Braravex.SUG;
using Braravex.SUG.DR;
using Braravex.SUG.Networking;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>
    /// The driving range from the main menu on the device path: GPS fix, compass and accelerometer are set by the test.
    /// </summary>
    public class DrivingRangeTests
    {
        /// <summary>
        /// Longitude and latitude of the GPS fix that Boot sets; the round's center is placed at
        /// this point, and several tests build a GeoPoint from it directly.
        /// </summary>
        private const double Lng = 8.539466, Lat = 47.374576;
        /// <summary>
        /// Short type names for the (path, component type) pairs that Panels hands to
        /// Harness.Panel.
        /// </summary>
        private static readonly Type B = typeof(Button), T = typeof(Text), R = typeof(RectTransform), I = typeof(Image);
        /// <summary>
        /// LoginData.gbnga contents of the throwaway user. The first Boot fills it and later Boots
        /// copy it into each fresh directory, so only one registration happens per test run.
        /// </summary>
        private static string loginData;
        /// <summary>
        /// One saved EASY round in which all four clubs scored 3 of 3. Boot can write it to
        /// DrivingRangeResults.gbnga, and AccuracyPerClubAveragesTheSavedRounds extends it.
        /// </summary>
        private const string PreviousRound = "[{\"timeStamp\":\"2024-05-01T10:00:00\",\"results\":[{\"scoredBalls\":3,\"requiredBalls\":3,\"ClubUid\":\"PUTTER\"},"
            + "{\"scoredBalls\":3,\"requiredBalls\":3,\"ClubUid\":\"WEDGE\"},{\"scoredBalls\":3,\"requiredBalls\":3,\"ClubUid\":\"IRON\"},"
            + "{\"scoredBalls\":3,\"requiredBalls\":3,\"ClubUid\":\"DRIVER\"}],\"DifficultyUid\":\"EASY\"}]";

        [Fact]
        public void FirstVisitShowsTheTutorialAndSavesItsFlag()
        {
            // The DR tutorial flag is written as false, so the main menu's driving range button
            // leads to the tutorial instead of the DR menu.
            string dir = Boot(tutorialDone: false);
            Click<PnlMainMenu>("BtnDrivingRange");
            Assert.Equal(SUGGameStates.S_2_0_DR_TUTORIAL, Harness.State);
            var slides = Panel<PnlDR_Tutorial>().transform.FindComponent<RectTransform>("PnlLetterBox");
            // Only the first of the two slides is active when the tutorial opens.
            Assert.Equal(new[] { true, false }, new[] { slides.GetChild(0).gameObject.activeSelf, slides.GetChild(1).gameObject.activeSelf });
            Click<PnlDR_Tutorial>("BtnNext");
            Assert.True(slides.GetChild(1).gameObject.activeSelf);
            // After the first Next the save file still holds false. The flag turns true only when
            // the last slide is passed, as the next two assertions show.
            Assert.Contains("\"hasCompletedDrivingRangeTutorial\":false", File.ReadAllText(Path.Combine(dir, "sug_data.json")));
            Click<PnlDR_Tutorial>("BtnNext");
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);
            Assert.Contains("\"hasCompletedDrivingRangeTutorial\":true", File.ReadAllText(Path.Combine(dir, "sug_data.json")));

            // Rules on the DR menu show it again and lead back there; the main menu now goes straight to the DR menu.
            Click<PnlDR_Menu>("BtnRules");
            // Two Nexts pass both slides. This time the tutorial returns to the DR menu, because
            // it was opened from there.
            Click<PnlDR_Tutorial>("BtnNext");
            Click<PnlDR_Tutorial>("BtnNext");
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);
            Click<PnlMenuBar>("BtnBack");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            Click<PnlMainMenu>("BtnDrivingRange");
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);
        }

        [Fact]
        public void PlayOnTheMenuNeedsAGpsFix()
        {
            // No fix is set, so the location service is left initializing.
            Boot(located: false);
            BaseInfoFullscreenPopupData popup = null;
            // Captures the popup data that the info panel system is asked to show. It stays null
            // if no popup is requested.
            Harness.System<InfoPanelDisplaySystem>().OnShowInfoFullscreenIntent += (data, a, b) => popup = data;
            Click<PnlMainMenu>("BtnDrivingRange");
            Click<PnlDR_Menu>("BtnPlay");
            // The popup type is compared by reference, so the exact NO_GPS_DR_GATE object must be
            // passed. Play is refused and the state stays on the DR menu.
            Assert.Same(InfoFullscreenPopupType.NO_GPS_DR_GATE, popup);
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);

            // Switched off while still initializing, the service stops and stays off until switched on again.
            var gps = Harness.System<LocationInputProvider>();
            Assert.Equal(LocationServiceStatus.Initializing, Input.location.status);
            // Switching off while initializing stops the service within 1.5 s of frames, and
            // switching on again returns it to Initializing, not straight to Running.
            gps.SetGPSActive(false);
            Harness.Run(1.5f);
            Assert.Equal(LocationServiceStatus.Stopped, Input.location.status);
            gps.SetGPSActive(true);
            Harness.Run(1.5f);
            Assert.Equal(LocationServiceStatus.Initializing, Input.location.status);

            // Only after a fix is set and time has passed does Play lead on to the difficulty
            // screen.
            Fix(Lng, Lat);
            Harness.Run(1.5f);
            Click<PnlDR_Menu>("BtnPlay");
            Assert.Equal(SUGGameStates.S_2_2_DR_DIFFICULTY, Harness.State);
        }

        [Fact]
        public void DifficultyStartsARoundWithATargetPerClubOnTheMap()
        {
            Boot();
            var round = StartRound("BtnHard");
            Assert.Equal(SUGGameStates.S_2_3_DR_MAP, Harness.State);
            Assert.Same(DifficultyLevel.HARD, round.Difficulty);
            // The player's position is locked while a round runs. The full-round test checks that
            // it is unlocked again once the round is over.
            Assert.True(Harness.System<LocationInputProvider>().LockPosition);
            var clubs = Harness.System<ClubSelectorSystem>().Clubs;
            var areas = Harness.System<Braravex.SUG.Map.MapAreaSystem>();
            Assert.Equal(clubs.Length, round.Targets.Length);
            foreach (var (club, target) in clubs.Zip(round.Targets, (c, t) => (c, t)))
            {
                // Each target lies at its club's optimal distance from the round center.
                // GetDistanceKm is in kilometres, hence the ×1000.
                Assert.Equal(club.OptimalDistanceMeters, round.Center.GetDistanceKm(target.Center) * 1000, 1);
                // Distance is normalized over a 20 to 220 m range. For example, a club at 80 m
                // gives (80 − 20) / 200 = 0.3, and on HARD the radius is 25 × 0.5 × (0.3 + 1.7 ×
                // 0.3) = 10.125 m.
                double normalized = (club.OptimalDistanceMeters - 20) / 200.0;
                Assert.Equal(25 * 0.5 * (0.3 + 1.7 * normalized), target.RadiusMeters, 3);
                // Drawn as a circle area: the hit test holds just inside the rim, not just outside.
                double bearing = round.Center.GetBearing(target.Center);
                // Probes along the center-to-target bearing at 90 % and 110 % of the radius. The
                // first must be inside exactly one area and the second inside none.
                Assert.Single(areas.GetContainingAreas(target.Center.Translate(target.RadiusMeters * 0.9, bearing)));
                Assert.Empty(areas.GetContainingAreas(target.Center.Translate(target.RadiusMeters * 1.1, bearing)));
            }
            // The counters read no targets done, no active target ("-"), and 12 balls left, which
            // is 4 targets with 3 balls each.
            Assert.Equal(new[] { "0/4", "-", "12/12" }, Counters());
            // Swing stays disabled until a target is selected.
            Assert.False(Panel<PnlMapShared>().transform.FindComponent<Button>("BtnSwing").interactable);

            // Each circle's mesh is filled: n - 2 triangles over its n outline points on the map's x-z plane.
            var polygons = UnityEngine.Object.FindObjectsOfType<PolygonMarker>();
            Assert.Equal(4, polygons.Length);
            // A triangle list holds 3 indices per triangle, so an outline of n points must give (n
            // − 2) × 3 indices, as a fan over a convex outline does.
            Assert.All(polygons, p => Assert.Equal((p.Coordinates.Length - 2) * 3, p.GetComponent<MeshFilter>().sharedMesh.triangles.Length));

            // An area that loses its outline (completed) gets it back when it turns to an outlined type again.
            var outlines = Harness.System<MapControlSystem>().OnlineMapsRootTransform.FindComponent<Transform>("PolygonMarkerOutlineDrawerRoot");
            Assert.Equal(4, outlines.childCount);
            var area = areas.GetContainingAreas(round.Targets[0].Center).Single();
            // Marking an area completed removes its outline child. Turning it back to an outlined
            // type must recreate it. Each change is seen only after a frame step.
            areas.UpdateAreaType(area, Braravex.SUG.Map.MapAreaType.DR_TARGET_COMPLETE);
            Harness.Step();
            Assert.Equal(3, outlines.childCount);
            areas.UpdateAreaType(area, Braravex.SUG.Map.MapAreaType.DR_TARGET_HIGHLIGHTED);
            Harness.Step();
            Assert.Equal(4, outlines.childCount);
        }

        [Fact]
        public void CompassStillUpdatesAfterTheMapRotationIsReset()
        {
            Harness.Reset();
            // The editor flag is cleared before Start so that the device compass path is used.
            EngineStandIn.IsEditor = false;
            Harness.Start();
            // Resetting the map rotation must not unhook the compass: a heading set afterwards
            // still reaches CompassInputProvider.Heading.
            Harness.System<Braravex.SUG.Map.RotateTargetWithGPSMarkerSystem>().Reset();
            Heading(90);
            Assert.Equal(90, Harness.System<CompassInputProvider>().Heading, 1);
        }

        [Fact]
        public void MapChoosesTheTargetAndTheClub()
        {
            Boot();
            var round = StartRound("BtnEasy");
            // Targets come in club order, so index 0 is the putter and index 3 the driver.
            var (putter, driver) = (round.Targets[0], round.Targets[3]);
            SelectTarget(putter);
            Assert.True(Panel<PnlMapShared>().transform.FindComponent<Button>("BtnSwing").interactable);
            // After selecting the putter the counters show 0 of 3 hits, because EASY requires 3
            // balls per target.
            Assert.Equal(new[] { "0/4", "0/3", "12/12" }, Counters());
            // Chosen while the club selector still slides out: it slides in again and stays.
            SelectTarget(driver);
            Assert.True(Panel<PnlMapShared>().transform.FindComponent<RectTransform>("PnlClubSelector").gameObject.activeSelf);
            // The first target stays NOT_STARTED because no ball was played on it before
            // switching.
            Assert.Equal(DrivingRangeTarget.State.NOT_STARTED, putter.TargetState);
            Assert.Equal("DRIVER_Icon", Panel<PnlMapShared>().transform.FindComponent<Button>("BtnClubs").transform.FindComponent<Image>().sprite.name);
        }

        [Fact]
        public void SwingButtonWorksOnlyFacingTheReferenceAndRecordsTheSwing()
        {
            Boot();
            var round = StartRound("BtnEasy");
            SelectTarget(round.Targets[0]);
            SwingEvaluationData evaluated = null;
            Harness.System<DRSwingModeControlSystem>().OnSwingEvaluated += data => evaluated = data;
            // Heading 350 when swing mode is entered becomes the reference. By the Face rule
            // (swing 90° right of the phone) the ball flies at 350 + 90 = 440 mod 360 = 80°, which
            // the bearing assertions below confirm.
            Heading(350);
            Click<PnlMapShared>("BtnSwing");
            Assert.Equal(SUGGameStates.S_2_3_1_DR_SWING_MODE, Harness.State);
            var button = Panel<PnlSwingShared>().transform.FindComponent<Button>("BtnSwing");
            // 0.6 s of frames lets swing mode collect samples before the button is checked.
            Harness.Run(0.6f);
            Assert.True(button.interactable);
            // Swing mode keeps the last samples: only those taken so far (33 ms apart), each snapshot as long as its samples.
            var recorder = Harness.System<SwingRecorderSystem>();
            var held = recorder.GetSlidingSnapshot();
            // 0.6 s at one sample per 33 ms is about 18 samples. The range allows for frame
            // timing.
            Assert.InRange(held.SampleCount, 15, 20);
            Assert.Equal(held.SampleCount * 33, held.Duration.TotalMilliseconds, 0);
            var last = recorder.GetSlidingSnapshot(5);
            // A snapshot of the last 5 samples must equal the tail of the full snapshot, with a
            // duration of 5 × 33 = 165 ms.
            Assert.Equal(held.Samples.Skip(held.SampleCount - 5), last.Samples);
            Assert.Equal(5 * 33, last.Duration.TotalMilliseconds, 0);
            // Heading 10 is 20° off the 350 reference and still counts as facing it, while 40 is
            // 50° off and disables the button.
            Heading(10);
            Assert.True(button.interactable);
            Heading(40);
            Assert.False(button.interactable);
            // Pressing a disabled button must not start recording. The pointer is released again
            // so that no press is left pending.
            button.GetComponent<UGUIButtonEventDispatcherMB>().OnPointerDown(null);
            Assert.False(Harness.System<SwingRecorderSystem>().IsRecording);
            button.GetComponent<UGUIButtonEventDispatcherMB>().OnPointerUp(null);
            Heading(0);
            Assert.True(button.interactable);

            // Too short to be a swing: recorded, refused, still in swing mode.
            Swing(0.3f, 10);
            Assert.Null(evaluated);
            Assert.Equal(SUGGameStates.S_2_3_1_DR_SWING_MODE, Harness.State);

            // The default 30 frames at power 0.3 give the putter normalized power 1 and 20 m,
            // straight along the reference bearing of 80°, even though the phone now faces 0.
            Swing(0.3f);
            Assert.Equal(SUGGameStates.S_2_3_2_DR_REPLAY, Harness.State);
            Assert.Equal(80, evaluated.Bearing, 3);
            Assert.Equal(new[] { 1f, 1f, 0f, 20f }, new[] { evaluated.Quality, evaluated.NormalizedPower, evaluated.Deviation, evaluated.Distance });
            Assert.Equal(20, round.Center.GetDistanceKm(evaluated.TargetPoint) * 1000, 1);
            Assert.Equal(80, round.Center.GetBearing(evaluated.TargetPoint), 1);
        }

        [Fact]
        public void ReplayFliesTheBallAndTheHitTestCountsIt()
        {
            Boot();
            var round = StartRound("BtnHard");
            var wedge = round.Targets[1];
            SelectTarget(wedge);
            var replay = Harness.System<ReplayPlaybackSystem>();
            var flight = new System.Collections.Generic.List<double>();
            // Records the ball's distance from the round center on each position update, to check
            // the flight shape.
            replay.OnCurrentBallLocationUpdated += p => flight.Add(round.Center.GetDistanceKm(p) * 1000);
            int hits = 0, misses = 0;
            // Counts hit and miss events. Replaying a landing raises the hit event again, as the
            // check below shows.
            Harness.System<DrivingRangeSystem>().OnReplayHitTarget += () => hits++;
            Harness.System<DrivingRangeSystem>().OnReplayMissTarget += () => misses++;

            // Face turns the phone so that the swing bearing points at the wedge target.
            Face(round.Center.GetBearing(wedge.Center));
            Click<PnlMapShared>("BtnSwing");
            Harness.Run(0.6f);
            Swing(0.7f);
            var buttons = Panel<PnlReplayShared>().transform;
            Harness.RunUntil(() => replay.IsPlaying && buttons.FindComponent<Button>("BtnContinue").interactable, 10, "the landing");
            // More than ten updates, never moving back toward the center, and landing at 80 m from
            // the center, the wedge target's distance.
            Assert.True(flight.Count > 10 && flight.SequenceEqual(flight.OrderBy(d => d)));
            Assert.Equal(80, flight.Last(), 0);
            Click<PnlReplayShared>("BtnRestartReplay");
            // Restarting the replay disables Continue again until the ball lands a second time.
            Assert.False(buttons.FindComponent<Button>("BtnContinue").interactable);
            flight.Clear();
            Harness.RunUntil(() => buttons.FindComponent<Button>("BtnContinue").interactable, 10, "the second landing");
            Assert.Equal(80, flight.Last(), 0);
            Click<PnlReplayShared>("BtnContinue");
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_2_3_DR_MAP, 10, "the map");
            // Two hit events (original landing and replay) but only one scored ball. The replay
            // does not count twice.
            Assert.Equal((1, 2, 0), (wedge.ScoredBallCount, hits, misses));
            Assert.Equal(new[] { "0/4", "1/3", "11/12" }, Counters());

            // A ball aimed away is a miss: misses becomes 1, the hit counter stays 1/3, and balls
            // drop to 10 of 12.
            PlayBall(wedge, false);
            Assert.Equal((1, 1), (wedge.ScoredBallCount, misses));
            Assert.Equal(new[] { "0/4", "1/3", "10/12" }, Counters());
            // The third ball is a hit, which completes the wedge with 2 of 3. The target counter
            // goes to 1/4, the hit counter shows "-" as no target is active, and Swing is disabled
            // again.
            PlayBall(wedge, true);
            Assert.True(wedge.IsCompleted);
            Assert.Equal(new[] { "1/4", "-", "9/12" }, Counters());
            Assert.False(Panel<PnlMapShared>().transform.FindComponent<Button>("BtnSwing").interactable);
        }

        [Fact]
        public void RestartedRoundStillCountsItsBalls()
        {
            Boot();
            StartRound("BtnEasy");
            var dr = Harness.System<DrivingRangeSystem>();
            // RestartRound replaces the active round, so the target is read from dr.ActiveRound
            // afterwards and not from the round returned by StartRound.
            dr.RestartRound();
            var putter = dr.ActiveRound.Targets[0];
            SelectTarget(putter);
            PlayBall(putter, true);
            Assert.Equal(SUGGameStates.S_2_3_DR_MAP, Harness.State);
            // The ball is counted on the new round: 1 scored and 2 of 3 left.
            Assert.Equal((1, 2), (putter.ScoredBallCount, putter.RemainingBallCount));
        }

        [Fact]
        public void ReplayRestartAndContinueStopTheEarlierFlightAndAutoContinue()
        {
            Harness.Reset();
            Harness.Start();
            // Built as by default, continuing by itself after the landing delay.
            var replay = new ReplayPlaybackSystem(0.5f);
            // Built directly rather than taken from the harness, so PostInitialize must be called
            // by hand before use.
            replay.PostInitialize();
            int landings = 0, acknowledged = 0;
            replay.OnEndPlaybackImmediate += _ => landings++;
            replay.OnReplayAcknowledged += _ => acknowledged++;
            var center = new GeoPoint(Lng, Lat);
            // A straight flight of 80 m due east (bearing 90) from the center.
            replay.RequestReplay(Harness.System<LinearReplayGeneratorSystem>().GenerateReplay(center, center.Translate(80, 90)));
            replay.StartPlayback();

            Harness.Run(0.5f);
            // A restart mid-flight does not count a landing. Only the later landing raises
            // OnEndPlaybackImmediate.
            replay.RestartPlayback(); // in the air
            Harness.RunUntil(() => landings > 0, 10, "the landing");
            Harness.Step();
            // A restart after the landing cancels the pending auto-continue: after 1.5 s still one
            // landing and no acknowledgement.
            replay.RestartPlayback(); // before the auto-continue
            Harness.Run(1.5f);
            Assert.Equal((1, 0), (landings, acknowledged));
            Harness.RunUntil(() => landings > 1, 10, "the second landing");
            // A manual acknowledgement right after the second landing counts once. The
            // auto-continue must not add a second acknowledgement within the next 2 s, and
            // playback ends.
            replay.AcknowledgePlayback(); // before the auto-continue
            Harness.Run(2f);
            Assert.Equal((2, 1, false), (landings, acknowledged, replay.IsPlaying));
        }

        [Fact]
        public void RoundPlaysToItsStatsAndIsSavedIntoTheOverallStats()
        {
            // Boot writes PreviousRound as the saved results, so the new round is appended after
            // one round of 3/3 for every club.
            string dir = Boot(results: PreviousRound);
            var round = StartRound("BtnEasy");
            foreach (var target in round.Targets)
            {
                SelectTarget(target);
                for (int ball = 0; ball < 3; ball++)
                    PlayBall(target, ball != 1);
            }
            Assert.Equal(SUGGameStates.S_2_4_DR_STATS_CURRENT, Harness.State);
            // Once the last ball ends the round, the position lock is released.
            Assert.False(Harness.System<LocationInputProvider>().LockPosition);
            var saved = Harness.System<DrivingRangeSystem>().RetrieveAllResults();
            // Saved rounds keep their order: the previous round's four 3/3 first, then this
            // round's four 2/3.
            Assert.Equal(new[] { "3/3", "3/3", "3/3", "3/3", "2/3", "2/3", "2/3", "2/3" }, saved.SelectMany(r => r.Results).Select(r => r.DataString));
            var stats = Panel<PnlDR_StatsCurrent>().transform;
            // The current stats list each club's 2/3, an empty cell, then the total 8/12.
            Assert.Equal(new[] { "2/3", "2/3", "2/3", "2/3", "", "8/12" }, stats.FindComponents<Text>("TxtData").Select(t => t.text));

            Click<PnlDR_StatsCurrent>("BtnShare");
            var shared = (VoxelBusters.NativePlugins.ShareSheet)VoxelBusters.NativePlugins.NPBinding.Sharing.LastShownView;
            // The share text uses the round's accuracy, 8 / 12 rounded to 67 %, and the
            // difficulty's English name.
            Assert.Equal("I hit 67% on the driving range (Easy). Can you beat me?", shared.Text);
            Assert.True(stats.FindComponent<Button>("BtnShare").interactable);

            Click<PnlDR_StatsCurrent>("BtnStatsOverall");
            Assert.Equal(SUGGameStates.S_2_6_DR_STATS_OVERALL, Harness.State);
            // Runs 3 s of frames before the overall labels are read.
            Harness.Run(3f);
            var overall = Panel<PnlDR_StatsOverall>().transform;
            // Each club averages its two rounds: (1 + 2/3) / 2 = 0.833, shown as 83 %.
            Assert.Equal(new[] { "83 %", "83 %", "83 %", "83 %" }, overall.FindComponents<Text>("TxtPercentageLabel").Select(t => t.text));
            // Two overall accuracy labels: this round's 67 % and the earlier round's 100 %.
            Assert.Equal(new[] { "67%", "100%" }, overall.FindComponents<Text>("TxtOverallAccuracy").Select(t => t.text));
            Click<PnlDR_StatsOverall>("BtnBack");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
        }

        [Fact]
        public void InGameAndPauseMenus()
        {
            Boot();
            StartRound("BtnEasy");
            Click<PnlDR_MapView>("BtnMenu");
            Assert.Equal(SUGGameStates.S_2_8_DR_MENU_INGAME, Harness.State);
            // The in-game burger opens over the map view, which stays active behind it.
            Assert.True(Panel<PnlBurger_DRIngame>().IsActive && Panel<PnlDR_MapView>().IsActive);
            Click<PnlBurger_DRIngame>("BtnProceed");
            // Proceed closes the burger. Half a second of frames runs before the state and both
            // menus are checked.
            Harness.Run(0.5f);
            Assert.Equal(SUGGameStates.S_2_3_DR_MAP, Harness.State);
            Assert.False(Panel<PnlBurger_DRIngame>().IsActive || Panel<PnlBurgerMenuShared>().IsActive);
            Click<PnlDR_MapView>("BtnMenu");
            // The shared burger's own menu button also closes it and returns to the map.
            Click<PnlBurgerMenuShared>("BtnMenu");
            Assert.Equal(SUGGameStates.S_2_3_DR_MAP, Harness.State);
            Click<PnlDR_MapView>("BtnMenu");
            Click<PnlBurger_DRIngame>("BtnDRMenu");
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);

            Click<PnlMenuBar>("BtnMenu");
            Assert.Equal(SUGGameStates.S_2_9_PAUSE_MENU, Harness.State);
            // The pause menu from the DR menu bar shows its burger over the still active DR menu.
            Assert.True(Panel<PnlBurger_DR>().IsActive && Panel<PnlDR_Menu>().IsActive);
            Click<PnlBurger_DR>("BtnRules");
            Assert.Equal(SUGGameStates.S_1_3_RULES, Harness.State);
            // The pause menu is not kept on the history: back from the rules leads to the DR menu.
            Harness.System<GameStateSystem>().GoBack();
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);
            Click<PnlMenuBar>("BtnMenu");
            Click<PnlBurger_DR>("BtnMainMenu");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
        }

        // ---- the rules the round rests on ----

        [Fact]
        public void RoundPlacesTargetsByDifficultyAndCountsHitsAndBalls()
        {
            Harness.Reset();
            Harness.Start();
            var clubs = Harness.System<ClubSelectorSystem>().Clubs;
            var center = new GeoPoint(Lng, Lat);
            foreach (var (level, modifier) in new[] { (DifficultyLevel.EASY, 1.0), (DifficultyLevel.MEDIUM, 0.75), (DifficultyLevel.HARD, 0.5) })
            {
                // No spread: every target lies along the bearing at its club's optimal distance, 0.3 to 2 times the radius from near to far.
                var placed = new DrivingRangeRound(level, center, 90, 0, 2, 10, clubs);
                // The radius is base × (0.3 + 1.7 × n), scaled by the difficulty modifier, where n
                // is the club's position from nearest to farthest. With n = 0, 0.3, 0.7 and 1 this
                // gives 3, 8.1, 14.9 and 20 on EASY, and 1.5, 4.05, 7.45 and 10 on HARD.
                foreach (var (expected, t) in new[] { 3, 8.1, 14.9, 20 }.Zip(placed.Targets, (r, t) => (r * modifier, t)))
                    Assert.Equal(expected, t.RadiusMeters, 3);
                Assert.All(placed.Targets, t => Assert.Equal(90, center.GetBearing(t.Center), 1));
                Assert.Equal(clubs.Select(c => (double)c.OptimalDistanceMeters), placed.Targets.Select(t => Math.Round(center.GetDistanceKm(t.Center) * 1000, 1)));
            }
            // One club is both the nearest and the farthest: it gets the nearest club's radius.
            Assert.Equal(3, new DrivingRangeRound(DifficultyLevel.EASY, center, 90, 0, 2, 10, new[] { clubs[1] }).Targets.Single().RadiusMeters, 3);

            // Bearing 0 with a 360 spread, used only for the counting rules below.
            var round = new DrivingRangeRound(DifficultyLevel.EASY, center, 0, 360, 2, 10, clubs);
            var ts = round.Targets;
            int remaining = -1;
            round.OnTotalRemainingBallCountUpdated += (left, total) => remaining = left;
            // Removing a ball with no active target throws.
            Assert.ThrowsAny<Exception>(() => round.RemoveBall());
            // Any target can be chosen while no ball has been played on the active one. Choosing
            // ts[1] leaves ts[0] NOT_STARTED.
            Assert.True(round.TrySetActiveTarget(ts[0]) && round.TrySetActiveTarget(ts[1]));
            Assert.Equal(DrivingRangeTarget.State.NOT_STARTED, ts[0].TargetState);
            round.RemoveBall();
            // Once a ball is played on ts[1], switching back to ts[0] is refused until ts[1] is
            // done.
            Assert.False(round.TrySetActiveTarget(ts[0]));
            ts[1].RegisterHit();
            ts[1].RegisterHit();
            // A target with 2 balls takes at most 2 hits. A third RegisterHit throws.
            Assert.ThrowsAny<Exception>(() => ts[1].RegisterHit());
            round.RemoveBall();
            Assert.True(ts[1].IsCompleted && !round.TrySetActiveTarget(ts[1]));
            // Four targets × 2 balls = 8 in total. After 2 played, 6 remain, and the event
            // reported the same 6. One target is complete and 3 remain.
            Assert.Equal((8, 2, 6, 6, 1, 3), (round.TotalBallCount, round.PlayedBallCount, round.RemainingBallCount, remaining, round.CompletedTargetCount, round.RemainingTargetCount));
            // Results may be read only once the round is over.
            Assert.ThrowsAny<Exception>(() => round.GetResults());
            foreach (var t in new[] { ts[0], ts[2], ts[3] })
            {
                round.TrySetActiveTarget(t);
                // Only ts[0] gets a hit, so per-club accuracy is 1/2, 2/2, 0 and 0, and the round
                // accuracy is their mean, (0.5 + 1 + 0 + 0) / 4 = 0.375.
                if (t == ts[0])
                    t.RegisterHit();
                round.RemoveBall();
                round.RemoveBall();
            }
            Assert.True(round.IsOver);
            var result = round.GetResults();
            Assert.Equal(new[] { 0.5f, 1f, 0f, 0f }, clubs.Select(result.GetAccuracyForClub));
            Assert.Equal(0.375f, result.Accuracy);
        }

        [Fact]
        public void AccuracyPerClubAveragesTheSavedRounds()
        {
            // Fresh directory with no results file: no saved rounds, and every club's accuracy is
            // 0.
            string dir = Harness.Reset();
            Harness.Start();
            var dr = Harness.System<DrivingRangeSystem>();
            Assert.Empty(dr.RetrieveAllResults());
            Assert.All(dr.GetAccuracyForClubs().Values, a => Assert.Equal(0f, a));

            // A round with every ball in, and one on HARD with one of two putts in and no wedge result.
            File.WriteAllText(Path.Combine(dir, "DrivingRangeResults.gbnga"), PreviousRound.TrimEnd(']') + ",{\"timeStamp\":\"2024-05-02T10:00:00\",\"results\":["
                + "{\"scoredBalls\":1,\"requiredBalls\":2,\"ClubUid\":\"PUTTER\"},{\"scoredBalls\":0,\"requiredBalls\":2,\"ClubUid\":\"DRIVER\"}],\"DifficultyUid\":\"HARD\"}]");
            var rounds = dr.RetrieveAllResults();
            Assert.Equal(new[] { DifficultyLevel.EASY, DifficultyLevel.HARD }, rounds.Select(r => r.Difficulty));
            // The HARD round scored 1 of 4 balls, which is 0.25.
            Assert.Equal(new[] { 1f, 0.25f }, rounds.Select(r => r.Accuracy));
            var clubs = Harness.System<ClubSelectorSystem>().Clubs;
            // Per-club accuracy is averaged over all saved rounds, and a club missing from a round
            // counts as 0. Putter (1 + 0.5) / 2 = 0.75, and wedge, iron and driver (1 + 0) / 2 =
            // 0.5.
            Assert.Equal(new[] { 0.75f, 0.5f, 0.5f, 0.5f }, clubs.Select(c => dr.GetAccuracyForClubs()[c]));
        }

        [Fact]
        public void EvaluatorsOnARecordedSwing()
        {
            Harness.Reset();
            EngineStandIn.IsEditor = false;
            Harness.Start();
            var recorder = Harness.System<SwingRecorderSystem>();
            // Records a swing of the given length by alternating two acceleration vectors, one per
            // frame, then asks the recorder to finalize it. The result is null when the recorder
            // refuses the swing.
            RawSwing Record(int frames, Vector3 up, Vector3 down)
            {
                recorder.StartRecording();
                for (int i = 0; i < frames; i++)
                {
                    Input.acceleration = i % 2 == 0 ? up : down;
                    Harness.Step();
                }
                recorder.TryFinalizeSwing(out var raw);
                return raw;
            }
            Vector3 up = new Vector3(1f, 0.5f, 0.5f), down = new Vector3(-4.25f, -0.5f, -0.9f);
            // 18 frames is too short for a swing.
            Assert.Null(Record(18, up, down));
            // 40 frames but with small accelerations is refused as well.
            Assert.Null(Record(40, new Vector3(0.3f, 0.1f, 0.1f), -new Vector3(0.3f, 0.1f, 0.1f)));
            var swing = Record(40, up, down);

            var eval = Harness.System<SwingEvaluationSystem>();
            var iron = Harness.System<ClubSelectorSystem>().Clubs[2];
            float maxPower = iron.MaxNormalizedPower;
            Assert.Equal(1f, eval.QualityEvaluator.Evaluate(swing));
            // The down sample's x of −4.25 yields a raw power of 0.85. The Swing helper relies on
            // the same scale, using x = −5 × power.
            Assert.Equal(0.85f, eval.RawPowerEvaluator.Evaluate(swing), 4);
            // The same on every axis (like the editor's mock) for 1.5 s: fails X>Y, X>Z and Z<1.
            var flat = new RawSwing(Enumerable.Range(0, 40).Select(i => i % 2 == 0 ? 2f : -2f).Select(v => new AccelerometerSample(v, v, v, 0, 0, 0)).ToList(),
                DateTime.Now, DateTime.Now.AddSeconds(1.5), 33, "1.0.1");
            Assert.Equal(0.7f / 1.1f / 0.65f, eval.QualityEvaluator.Evaluate(flat), 3);

            // A raw power of 3 gives the iron's MaxNormalizedPower, the upper limit of normalized
            // power.
            Assert.Equal(maxPower, eval.NormalizedPowerEvaluator.Evaluate(3f, iron.OptimalPower, iron.MaxPower), 4);
            // Distance is linear from 30 m up to 160 m at normalized power 1, then linear on to
            // 200 m at max power. At 0.5 it gives 30 + 0.5 × 130 = 95, and halfway to max it gives
            // 180.
            Assert.Equal(new[] { 95f, 160f, 180f, 200f }, new[] { 0.5f, 1f, (1 + maxPower) / 2, maxPower }
                .Select(np => (float)Math.Round(eval.DistanceEvaluator.Evaluate(np, 1, 30, 160, 200, maxPower), 2)));
            // The deviation is 5 for a clean swing at power 1. Quality 0 at power 1 gives the
            // midpoint of 5 and 50, which is 27.5. Quality 0 at max power gives the full 50.
            Assert.Equal(new[] { 5f, 27.5f, 50f }, new[] { (1f, 1f), (1f, 0f), (maxPower, 0f) }
                .Select(pq => (float)Math.Round(eval.DeviationEvaluator.Evaluate(pq.Item1, pq.Item2, maxPower, 5, 50), 2)));

            // The chain: a clean swing of the iron's optimal power flies 160 m within ±2.5° of the bearing, across north.
            var start = new GeoPoint(Lng, Lat);
            // Bearing 359 with a clean swing: quality 1, normalized power 1, deviation 5 and
            // distance 160, the iron's distance at power 1.
            var data = eval.EvaluateSwing(swing, iron, 359, start);
            Assert.Equal((1f, 1f, 5f, 160f), (data.Quality, data.NormalizedPower, data.Deviation, data.Distance));
            Assert.Equal(160, start.GetDistanceKm(data.TargetPoint) * 1000, 1);
            // Wraps the bearing difference into −180 to 180 so that crossing north is handled. For
            // a bearing of 1: (1 − 359 + 540) % 360 − 180 = 2, inside the ±2.5° that a deviation
            // of 5 allows.
            Assert.InRange((start.GetBearing(data.TargetPoint) - 359 + 540) % 360 - 180, -2.5, 2.5);
        }

        // ---- the player's actions ----

        private static DrivingRangeRound StartRound(string difficulty)
        {
            Click<PnlMainMenu>("BtnDrivingRange");
            Click<PnlDR_Menu>("BtnPlay");
            Click<PnlDR_Difficulty>(difficulty);
            // The state after the difficulty click is not checked here. Callers assert it when it
            // matters.
            return Harness.System<DrivingRangeSystem>().ActiveRound;
        }

        /// <summary>The counters of the map: targets completed, hits on the active target, balls left.</summary>
        private static string[] Counters()
        {
            var view = Panel<PnlDR_MapView>().transform;
            // Each panel's first Text is read, in the order targets done, hits on the active
            // target, balls left.
            return new[] { "PnlTargetsComplete", "PnlCurrentTargetHits", "PnlBallsRemaining" }.Select(p => view.FindComponent<RectTransform>(p).FindComponent<Text>().text).ToArray();
        }

        private static void SelectTarget(DrivingRangeTarget target)
        {
            // Tapping on the target's center must make it the DrivingRangeSystem's active target.
            Tap(target.Center);
            Assert.Same(target, Harness.System<DrivingRangeSystem>().ActiveTarget);
            // The club is found by exact equality of its optimal distance with the target's
            // distance, which holds because targets are placed at their club's optimal distance.
            var club = Harness.System<ClubSelectorSystem>().Clubs.Single(c => c.OptimalDistanceMeters == target.DistanceToPlayerMeters);
            // Runs 1.1 s of frames before the club icons are searched.
            Harness.Run(1.1f);
            // Finds the selector entry with this club's icon, skipping the icon inside BtnClubs,
            // which shows the active club, and clicks that entry's button.
            var icon = Panel<PnlMapShared>().transform.FindComponents<Image>("ImgIcon").Single(i => i.sprite != null && i.sprite.name == club.Uid + "_Icon" && i.transform.parent.name != "BtnClubs");
            icon.transform.parent.GetComponent<Button>().onClick.Invoke();
            Assert.Same(club, Harness.System<ClubSelectorSystem>().ActiveClub);
        }

        /// <summary>Faces so that the ball flies to the target (or away from it), swings the club's optimal power, watches the replay and continues.</summary>
        private static void PlayBall(DrivingRangeTarget target, bool aim)
        {
            var center = Harness.System<DrivingRangeSystem>().ActiveRound.Center;
            // Adding 180° turns the flight directly away from the target, so the ball lands on the
            // far side of the center and misses.
            Face(center.GetBearing(target.Center) + (aim ? 0 : 180));
            Click<PnlMapShared>("BtnSwing");
            // Swing mode needs time to take samples before the swing button is used, as in the
            // swing test.
            Harness.Run(0.6f);
            // Swinging at the active club's optimal power lands the ball at the club's optimal
            // distance, the target's own distance.
            Swing(Harness.System<ClubSelectorSystem>().ActiveClub.OptimalPower);
            var continueButton = Panel<PnlReplayShared>().transform.FindComponent<Button>("BtnContinue");
            // Waits up to 30 s for Continue to become enabled while the replay is still playing,
            // so the click is not made before the landing.
            Harness.RunUntil(() => continueButton.interactable && Harness.System<ReplayPlaybackSystem>().IsPlaying, 30, "the landing");
            continueButton.onClick.Invoke();
            // Waits for the replay to hand back to the map or, after the last ball, to the stats.
            Harness.RunUntil(() => Harness.State != SUGGameStates.S_2_3_2_DR_REPLAY, 30, "the end of the replay");
        }

        // ---- devices ----

        /// <summary>Turns the phone so that the swing (90° right of where the phone faces) goes along the bearing.</summary>
        private static void Face(double bearing)
        {
            // The phone's heading is the bearing minus 90. Adding 720 keeps the value positive
            // before the modulo: a bearing of 80 gives (80 − 90 + 720) % 360 = 350.
            Heading((bearing - 90 + 720) % 360);
        }

        private static void Heading(double heading)
        {
            // Both true and magnetic heading are set, then 0.2 s of frames lets the compass
            // readers pick them up.
            Input.compass.trueHeading = Input.compass.magneticHeading = (float)heading;
            Harness.Run(0.2f);
        }

        /// <summary>Holds the swing button through a clean swing whose strongest five samples give the power, then lets go.</summary>
        private static void Swing(float power, int frames = 30)
        {
            // Drives the pointer events of the swing button's dispatcher directly, since swing
            // recording follows press and release rather than onClick.
            var button = Panel<PnlSwingShared>().transform.FindComponent<Button>("BtnSwing").GetComponent<UGUIButtonEventDispatcherMB>();
            button.OnPointerDown(null);
            for (int i = 0; i < frames; i++)
            {
                // Even frames are a fixed upswing and odd frames a downswing whose x is −5 ×
                // power. The default 30 frames is enough, while the swing test's 10 frames is
                // refused.
                Input.acceleration = i % 2 == 0 ? new Vector3(1f, 0.5f, 0.5f) : new Vector3(-5f * power, -0.5f, -0.9f);
                Harness.Step();
            }
            // Acceleration is cleared before release so that later frames record no motion.
            Input.acceleration = Vector3.zero;
            button.OnPointerUp(null);
        }

        /// <summary>A finger on the map over a marker at the place.</summary>
        private static void Tap(GeoPoint place)
        {
            // Converts the target's longitude and latitude to a screen point with the map control.
            Vector2 s = OnlineMaps.instance.control.GetScreenPosition(new Vector2((float)place.Longitude, (float)place.Latitude));
            Input.mousePosition = new Vector3(s.x, s.y + 0.2f, 0f);
            // Press and release on separate frames form a tap rather than a drag.
            Input.SetMouseButton(0, true);
            Harness.Step();
            Input.SetMouseButton(0, false);
            Harness.Step();
        }

        private static void Fix(double lng, double lat)
        {
            // Horizontal accuracy is 5 m. Longitude and latitude are narrowed to float, as
            // LocationInfo holds them.
            Input.location.SetFix(new LocationInfo { longitude = (float)lng, latitude = (float)lat, horizontalAccuracy = 5 });
        }

        // ---- start and scene ----

        private static P Panel<P>() where P : UIPanel
        {
            return Harness.System<UISystem>().GetPanel<P>();
        }

        private static void Click<P>(string button) where P : UIPanel
        {
            // Invokes the button's onClick on the panel, then steps one frame so that the
            // resulting state change is applied before the caller checks it.
            Panel<P>().transform.FindComponent<Button>(button).onClick.Invoke();
            Harness.Step();
        }

        /// <summary>
        /// Starts the game on the device path at the main menu: language and intro done, logged in on PnlLogin with the
        /// throwaway user that a first start in the editor registered (its LoginData file is reused; PnlLogin shows it).
        /// </summary>
        private static string Boot(bool tutorialDone = true, bool located = true, string results = null)
        {
            // The server is ensured before any start, since login goes through it.
            Harness.EnsureServer();
            if (loginData == null)
            {
                // The first Boot of the run starts once in a separate directory just to register
                // the throwaway user, and keeps its login file.
                string first = Harness.Reset();
                Harness.Start();
                Harness.RunUntil(() => Harness.System<SUGUserManagementSystem>().IsLoggedIn, 20, "the throwaway user");
                loginData = File.ReadAllText(Path.Combine(first, "LoginData.gbnga"));
            }
            // Each test gets a fresh directory. The returned path lets tests read or write the
            // save files in it.
            string dir = Harness.Reset();
            // Intro completed, German language, and the DR tutorial flag as requested.
            File.WriteAllText(Path.Combine(dir, "sug_data.json"), "{\"playerSettings\":{\"isLeftHanded\":false,\"currentLanguage\":\"de\",\"subscribedToTournaments\":[],\"allowsPushMessages\":true},"
                + "\"hasCompletedIntroTutorial\":true,\"hasCompletedDrivingRangeTutorial\":" + (tutorialDone ? "true" : "false") + ",\"hasCompletedTournamentTutorial\":false}");
            File.WriteAllText(Path.Combine(dir, "LoginData.gbnga"), loginData);
            if (results != null)
                File.WriteAllText(Path.Combine(dir, "DrivingRangeResults.gbnga"), results);
            EngineStandIn.IsEditor = false;
            // Without the fix the location service stays initializing, which the GPS gate test
            // relies on.
            if (located)
                Fix(Lng, Lat);
            Harness.Start(Panels);
            var users = Harness.System<SUGUserManagementSystem>();
            // Waits until the login screen is shown and the stored user is logged in, then uses
            // its login button to reach the main menu.
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN && users.IsLoggedIn, 20, "the login screen");
            Click<PnlLogin>("BtnLogin");
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 15, "the main menu");
            return dir;
        }

        /// <summary>The panels of the driving range's screens, with the named children each looks up.</summary>
        private static void Panels(Transform r)
        {
            // Each Harness.Panel call adds a panel with the named children and component types
            // that the panel looks up. Nested names such as "BtnLogin/TxtLabel" build a path of
            // children.
            Harness.Panel<PnlLogin>(r, ("BtnFacebookLogin", B), ("BtnLogin", B), ("BtnLogin/ImgBorder", I), ("BtnLogin/TxtLabel", T), ("BtnRegister", B),
                ("InpEmail", typeof(InputField)), ("InpEmail/ImgBorder", I), ("InpPassword", typeof(InputField)), ("InpPassword/ImgBorder", I), ("PnlResetPassword", R), ("BtnResetPassword", B), ("TxtResetMessage", T));
            // The main menu panel comes from MenuTests, so both test classes build the same main
            // menu.
            MenuTests.MainMenu(r);
            Harness.Panel<PnlMenuBar>(r, ("BtnBack", B), ("BtnMenu", B));
            Tutorial(r);
            Harness.Panel<PnlDR_Menu>(r, ("BtnPlay", B), ("BtnStats", B), ("BtnRules", B));
            Harness.Panel<PnlDR_Difficulty>(r, ("BtnEasy", B), ("BtnMedium", B), ("BtnHard", B));
            MapShared(r);
            Harness.Panel<PnlDR_MapView>(r, ("PnlTopBar/BtnMenu", B), ("PnlTopBar/BtnStats", B), ("PnlTargetsComplete/Txt", T), ("PnlCurrentTargetHits/Txt", T),
                ("PnlBallsRemaining/Txt", T));
            SwingShared(r);
            Harness.Panel<PnlDR_SwingMode>(r);
            Harness.Panel<PnlSwingLineRenderer>(r, ("PnlTop/PnlReference", R), ("PnlTop/ImgPerfectCircle", I));
            ReplayShared(r);
            Harness.Panel<PnlDR_Replay>(r);
            // TxtDifficulty carries both a Text and a Localize component, listed as two entries
            // for the same path.
            Harness.Panel<PnlDR_StatsCurrent>(r, ("PnlDifficulty/ImgBackground", I), ("PnlDifficulty/TxtDifficulty", T), ("PnlDifficulty/TxtDifficulty", typeof(Localize)),
                ("ImgSmartLogo", B), ("BtnStatsOverall", B), ("BtnShare", B), ("BtnPlayAgain", B), ("BtnMenu", B), ("PnlStatistics", R));
            Harness.Panel<PnlDR_StatsOverall>(r, ("ImgSmartLogo", B), ("BtnBack", B), ("PnlStatisticsTableRoot", R), ("PnlScrollView", typeof(ScrollRect)),
                ("PnlClubStatisticBars", R));
            Harness.Panel<PnlBurgerMenuShared>(r, ("PnlContent", R), ("BtnMenu", B));
            Harness.Panel<PnlBurger_DRIngame>(r, ("BtnProceed", B), ("BtnRestart", B), ("BtnDRMenu", B));
            Harness.Panel<PnlBurger_DR>(r, ("BtnMainMenu", B), ("BtnSettings", B), ("BtnRules", B));
        }

        // The screens the driving range shares with the tournament (TournamentTests adds them too).

        internal static void Tutorial(Transform r) =>
            Harness.Panel<PnlDR_Tutorial>(r, ("BtnNext", B), ("BtnPrevious", B), ("PnlLetterBox/PnlSlide0", R), ("PnlLetterBox/PnlSlide1", R));

        /// <summary>
        /// BtnOutline is added as a plain RectTransform, while the club selector and the club
        /// button with its icon are looked up by SelectTarget and the map tests.
        /// </summary>
        internal static void MapShared(Transform r) =>
            Harness.Panel<PnlMapShared>(r, ("BtnOutline", R), ("BtnSwing", B), ("BtnRelocate", B), ("BtnRelocate/ImgIcon", I), ("BtnClubs", B), ("BtnClubs/ImgIcon", I),
                ("PnlClubSelector/PnlSelectionArea", R));

        /// <summary>
        /// BtnSwing here is the button whose pointer events the Swing helper drives.
        /// </summary>
        internal static void SwingShared(Transform r) =>
            Harness.Panel<PnlSwingShared>(r, ("PnlSwingVisualizer/PnlBackgroundImage/ImgFloor", I), ("PnlSwingVisualizer/PnlBallImage", R),
                ("PnlSwingVisualizer/PnlLines/ImgTopLine", I), ("PnlSwingVisualizer/PnlLines/ImgBottomLine", I), ("PnlSwingVisualizer/PnlAlignment/ImgClub", I),
                ("PnlClub", typeof(CanvasGroup)), ("BtnSwing", B), ("BtnBack", B), ("PnlDataLogger", R), ("PnlRecordedSwings", R));

        /// <summary>
        /// BtnContinue and BtnRestartReplay are the buttons the replay tests wait on and click.
        /// </summary>
        internal static void ReplayShared(Transform r) =>
            Harness.Panel<PnlReplayShared>(r, ("PnlStatistics/PnlDistanceSwing/TxtData", T), ("PnlStatistics/PnlDistanceRemaining/TxtData", T),
                ("PnlStatistics/PnlSwingCount/TxtData", T), ("PnlStatistics/PnlSwingCount/TxtHeader", T), ("BtnRestartReplay", B), ("BtnContinue", B),
                ("PnlReplayWindow", typeof(CanvasGroup)));
    }
}
