using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Engine.Map;
using Braravex.Engine.Networking;
using Braravex.Engine.UI;
using Braravex.Extensions;
using Braravex.SOLBEVAN;
using Braravex.SUG;
using Braravex.SUG.Map;
using Braravex.SUG.Networking;
using Braravex.SUG.TM;
using Braravex.SUG.TM.Networking;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>
    /// Tournament mode through the real systems and panels against the stand-in server (Zürich, id 1, is running; its hole 1
    /// lies where the editor's GPS mock starts; hole 4 is the final one).
    /// </summary>
    public class TournamentTests : IDisposable
    {
        /// <summary>
        /// The device path stands here at boot; the class summary has the editor's GPS mock start
        /// at hole 1.
        /// </summary>
        private const double StartLat = 47.374576, StartLng = 8.539466;

        private static TournamentModeControlSystem Tmc => Harness.System<TournamentModeControlSystem>();
        private static TournamentPlayerPollingService Poll => Harness.System<TournamentPlayerPollingService>();
        /// <summary>
        /// Needs a current tournament (after Enter); First throws if it has no hole of that id.
        /// </summary>
        private static HoleData Hole(int id) => Tmc.CurrentTournament.Holes.First(h => h.Id == id);

        /// <summary>Leaves no game running and the editor settings back for the tests that follow.</summary>
        public void Dispose()
        {
            EngineStandIn.Reset();
            // Boot(device: true) turns these to an iPhone outside the editor; the following tests
            // expect the editor again.
            EngineStandIn.IsEditor = true;
            EngineStandIn.Platform = RuntimePlatform.WindowsEditor;
        }

        // ---- scene, start and moves ----

        /// <summary>Adds a panel of type T with its named children, each "Path" or "Path: Component".</summary>
        private static void Add<T>(Transform ui, params string[] children) where T : UIPanel
        {
            // Only these may follow the colon; any other name makes First throw. A child with no
            // colon gets a null type.
            Type[] types = { typeof(Button), typeof(Text), typeof(Image), typeof(Toggle) };
            Harness.Panel<T>(ui, children.Select(child =>
            {
                var parts = child.Split(':');
                return (parts[0], parts.Length > 1 ? types.First(t => t.Name == parts[1].Trim()) : null);
            }).ToArray());
        }

        private static void TournamentPanels(Transform ui)
        {
            MenuTests.MainMenu(ui);
            Add<PnlMenuBar>(ui, "BtnBack: Button", "BtnMenu: Button");
            Add<PnlTM_TournamentList>(ui, "PnlContent");
            string[] info = { "TxtCountdown: Text", "TxtSubtitle: Text", "BtnDrivingRange: Button", "BtnStats: Button", "BtnPlayNow: Button" };
            Add<PnlTM_TournamentInfo_TooEarly>(ui, info);
            Add<PnlTM_TournamentInfo_Active>(ui, info);
            Add<PnlTM_TournamentInfo_TooLate>(ui, info);
            DrivingRangeTests.Tutorial(ui);
            DrivingRangeTests.MapShared(ui);
            Add<PnlTM_MapView>(ui, "BtnForceTimeout: Button");
            Add<PnlTM_MapTopBar>(ui, "BtnMenu: Button", "BtnStats: Button", "PnlTargetsComplete/TxtValue: Text", "PnlClubsRemaining/TxtValue: Text",
                "PnlTimeRemaining/TxtValue: Text");
            DrivingRangeTests.SwingShared(ui);
            Add<PnlTM_SwingMode>(ui);
            DrivingRangeTests.ReplayShared(ui);
            Add<PnlTM_Replay>(ui);
            Add<PnlTM_TournamentCompleted>(ui, "BtnStats: Button", "BtnProceed: Button", "BtnShare: Button", "PnlClubStatisticBars", "PnlStatistics",
                "PnlRoundStats/PnlUsedSwings/TxtValue: Text", "PnlRoundStats/PnlDistance/TxtValue: Text", "PnlRoundStats/PnlTime/TxtValue: Text");
            Add<PnlTM_StatsGlobal>(ui, "PnlStatsContent", "BtnProceed: Button", "BtnProceed/TxtLabel: Text", "ImgCity: Image", "TxtHeader: Text",
                "BtnNextPage: Button", "BtnPreviousPage: Button", "PnlToggleFriends/TglSelectFriends: Toggle", "TxtPages: Text");
            Add<PnlBurgerMenuShared>(ui, "PnlContent", "BtnMenu: Button");
            Add<PnlBurger_TMIngame>(ui, "BtnProceed: Button", "BtnSettings: Button", "BtnRules: Button", "BtnMainMenu: Button");
            PopupTests.PopupPanels(ui);
            // Player tags show under PnlSystemBarOffset (see the tag tests).
            Harness.Child(ui, "PnlSystemBarOffset", typeof(RectTransform));
        }

        /// <summary>
        /// Starts the game past language and intro and logs in: in the editor the throwaway user, on the device path (GPS at
        /// hole 1) a new user, or the one the given login makes. Ends in the main menu, as PnlLogin does on success.
        /// </summary>
        private static string Boot(bool device, string dataDir = null, Action<SUGUserManagementSystem> login = null)
        {
            Harness.EnsureServer();
            dataDir = Harness.Reset(dataDir);
            string data = Path.Combine(dataDir, "sug_data.json");
            // Written only when absent, so a reused dataDir keeps what the earlier run saved, such
            // as hasCompletedTournamentTutorial.
            if (!File.Exists(data))
                File.WriteAllText(data, "{\"playerSettings\":{\"currentLanguage\":\"de\"},\"hasCompletedIntroTutorial\":true}");
            if (device)
            {
                // The fix is set before Start, so the first location is already at hole 1.
                EngineStandIn.IsEditor = false;
                EngineStandIn.Platform = RuntimePlatform.IPhonePlayer;
                Stand(StartLat, StartLng);
            }
            Harness.Start(TournamentPanels);
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN, 20, "login screen");
            var users = Harness.System<SUGUserManagementSystem>();
            // A login of "users => { }" leaves the sign-in to the login saved in dataDir.
            if (login != null)
                login(users);
            else if (device)
            {
                string name = Unique();
                // Login runs in the register callback; the password matches OtherPlayer's.
                users.Register(name, name + "@testmail.example", "12345", "Test", "User", "5555555555", "01.01.1990", "", "de", "ios",
                    r => users.Login(new SUGLoginData(name + "@testmail.example", "12345")));
            }
            Harness.RunUntil(() => users.IsLoggedIn, 20, "login");
            // Leaves the login screen for the main menu, as PnlLogin does on success.
            Harness.System<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
            return dataDir;
        }

        /// <summary>
        /// "T" plus the first 8 hex digits of a new GUID: 9 characters.
        /// </summary>
        private static string Unique() => "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Main menu → "play now" → (tutorial) → map, until the server has the player at the starting hole.</summary>
        private static void Enter()
        {
            var menu = P<PnlMainMenu>();
            // The label fills in only once the running tournament is known.
            Harness.RunUntil(() => Get<Text>(menu, "TxtLabel").text != "", 10, "play now");
            Click(menu, "BtnPlayNow");
            // The info panel's details come by a request nothing shows.
            Settle();
            Click(P<PnlTM_TournamentInfo_Active>(), "BtnPlayNow");
            // The tutorial comes only until hasCompletedTournamentTutorial is saved in the data
            // directory.
            if (Harness.State == SUGGameStates.S_2_0_DR_TUTORIAL)
            {
                Click(P<PnlDR_Tutorial>(), "BtnNext");
                Click(P<PnlDR_Tutorial>(), "BtnNext");
            }
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);
            Harness.RunUntil(() => Tmc.CurrentState.HasBall, 20, "starting hole");
            Dismiss();
        }

        /// <summary>
        /// Float keeps these coordinates to about 4e-6° (under half a metre); the timestamp is in
        /// seconds, like Unity's LocationInfo.
        /// </summary>
        private static void Stand(double lat, double lng) =>
            Input.location.SetFix(new LocationInfo { latitude = (float)lat, longitude = (float)lng, horizontalAccuracy = 5,
                timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 });

        /// <summary>Editor: holds W/A/S/D as long as the GPS mock needs (0.002° a second) to reach the place.</summary>
        private static void Walk(double lat, double lng)
        {
            var at = Harness.System<LocationInputProvider>().CurrentLocation;
            // At 0.002° a second, 0.001° north takes a 0.5 s hold; latitude is walked first, then
            // longitude.
            Hold(lat > at.Latitude ? KeyCode.W : KeyCode.S, Math.Abs(lat - at.Latitude) / 0.002);
            Hold(lng > at.Longitude ? KeyCode.D : KeyCode.A, Math.Abs(lng - at.Longitude) / 0.002);
        }

        private static void Hold(KeyCode key, double seconds)
        {
            Input.SetKey(key, true);
            Harness.Run((float)seconds);
            Input.SetKey(key, false);
            // One frame more, so the release is seen.
            Harness.Step();
        }

        /// <summary>Goes to the ball until the server hands it over (or the tournament ends); closes the safety popup.</summary>
        private static void Collect(bool device = true)
        {
            if (!device)
                Walk(Poll.CurrentBallLocation.Latitude, Poll.CurrentBallLocation.Longitude);
            // On the device, the fix follows the polled ball on every check and its timestamp is
            // renewed.
            Harness.RunUntil(() =>
            {
                if (device)
                    Stand(Poll.CurrentBallLocation.Latitude, Poll.CurrentBallLocation.Longitude);
                // "End" also stops the wait: the tournament may end while the ball is collected.
                return Tmc.CurrentState.HasBall || Tmc.CurrentState.Name == "End";
            }, 20, "ball collected");
            Dismiss();
        }

        /// <summary>Taps the hole on the map and locks it with the button of the bar that comes up.</summary>
        private static void Target(int id)
        {
            var hole = Hole(id);
            var area = UnityEngine.Object.FindObjectsOfType<PolygonMarker>()
                .OrderBy(m => m.Coordinates.Min(c => c.GetDistanceKm(hole.CenterPoint))).First();
            // The dispatcher's click handler is called directly, with no event data.
            area.GetComponent<MBEventDispatcher>().OnPointerClick(null);
            Assert.True(P<PnlInfo_Top_Extended>().gameObject.activeSelf);
            Assert.False(Get<Image>(P<PnlInfo_Top_Extended>(), "ImgBGOverlay").gameObject.activeSelf); // the map stays open to another tap
            Click(P<PnlInfo_Top_Extended>(), "BtnConfirm");
        }

        /// <summary>Taps the map (mouse down and up) at a place; returns the marker the map reports pressed, if any.</summary>
        private static MarkerToken TapMap(GeoPoint at)
        {
            MarkerToken pressed = null;
            Action<MarkerToken> onPressed = t => pressed = t;
            var map = Harness.System<MapControlSystem>();
            map.OnMarkerPressed += onPressed;
            // Down and up, a frame each; the screen position is worked out anew each time in case
            // the map moved.
            foreach (bool down in new[] { true, false })
            {
                Input.mousePosition = map.OnlineMapsControl.GetScreenPosition(new Vector2((float)at.Longitude, (float)at.Latitude));
                Input.SetMouseButton(0, down);
                Harness.Step();
            }
            // Unsubscribed, so later taps write into no old variable.
            map.OnMarkerPressed -= onPressed;
            return pressed;
        }

        /// <summary>
        /// Swings from the map: club from the club selector, facing 90° left of the target line (right-handed; Q/E turn the
        /// editor's compass), the swing button held while the accelerometer reads the given power (the server's raw power is
        /// the axis value / 5; in the editor the recorder's own mock is sampled), then the replay watched and acknowledged.
        /// </summary>
        private static void Swing(int club, double bearing, float power = 0)
        {
            var map = P<PnlMapShared>();
            Click(map, "BtnClubs");
            Harness.Run(1.2f);
            Get<RectTransform>(map, "PnlSelectionArea").GetChild(club).GetComponent<Button>().onClick.Invoke();
            // 90° left of the target line: a target at 30° means facing -60°.
            double facing = bearing - 90;
            if (EngineStandIn.IsEditor)
            {
                // The shortest turn, in [-180, 180): facing 300° from 10° gives -70°, so Q for 70
                // / 45 ≈ 1.56 s at 45° a second.
                double turn = ((facing - Harness.System<CompassInputProvider>().Bearing) % 360 + 540) % 360 - 180;
                Hold(turn > 0 ? KeyCode.E : KeyCode.Q, Math.Abs(turn) / 45);
            }
            // Into [0, 360): -60° becomes 300°. On the device path this alone sets the heading.
            Input.compass.trueHeading = (float)((facing + 360) % 360);
            Harness.Run(1.2f);
            Assert.True(Get<Button>(map, "BtnSwing").interactable);
            Click(map, "BtnSwing");
            Assert.Equal(SUGGameStates.S_4_2_TM_SWING_MODE, Harness.State);
            var button = Get<Button>(P<PnlSwingShared>(), "BtnSwing");
            Harness.RunUntil(() => button.interactable, 10, "facing the target");
            Harness.Step();
            var press = button.GetComponent<UGUIButtonEventDispatcherMB>();
            press.OnPointerDown(null);
            // A power of 0.85 reads 4.25 on the x axis; 0 leaves the editor's recorder on its own
            // mock.
            Input.acceleration = new Vector3(power * 5, 0, 0);
            Harness.Run(1.5f);
            Input.acceleration = Vector3.zero;
            press.OnPointerUp(null);
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_4_3_TM_REPLAY, 10, "replay");
            var replay = P<PnlReplayShared>();
            Harness.RunUntil(() => Get<Button>(replay, "BtnContinue").interactable, 30, "ball landed");
            // Looks at the landed ball until the player's state has been polled once more.
            int polls = 0;
            Action<TournamentPlayerResponse> polled = r => polls++;
            // Unsubscribed right after the first response, so polls later on are not counted.
            Poll.OnUpdate += polled;
            Harness.RunUntil(() => polls > 0, 10, "player polled");
            Poll.OnUpdate -= polled;
            Click(replay, "BtnContinue");
            Harness.RunUntil(() => Harness.State != SUGGameStates.S_4_3_TM_REPLAY, 10, "replay acknowledged");
        }

        /// <summary>Device: goes to the ball and swings at the hole (the straightest club for the distance) until it is hit.</summary>
        private static int PlayTo(int id)
        {
            var hole = Hole(id);
            int swings = 0;
            // Ends only when the server lists the hole as completed; there is no cap on swings.
            while (!Poll.CurrentCompletedHoles.Contains(id))
            {
                if (!Tmc.CurrentState.CanSwing)
                    Collect();
                var ball = Poll.CurrentBallLocation;
                double d = ball.GetDistanceKm(hole.CenterPoint) * 1000;
                // Putter to 20 m, then club 1 to 80 m, else club 2.
                int c = d <= 20 ? 0 : d <= 80 ? 1 : 2;
                var club = Harness.System<ClubSelectorSystem>().Clubs[c];
                // Share of the way from the club's minimum to its optimal distance, capped at 1:
                // with 20 m and 100 m, a ball 60 m away swings at half the optimal power.
                double np = Math.Min(1, (d - club.MinDistanceMeters) / (club.OptimalDistanceMeters - club.MinDistanceMeters));
                Swing(c, ball.GetBearing(hole.CenterPoint), (float)(np * club.OptimalPower));
                swings++;
            }
            return swings;
        }

        // ---- panels, popups and the server ----

        private static T P<T>() where T : UIPanel => Harness.System<UISystem>().GetPanel<T>();

        private static T Get<T>(Component panel, string name) where T : Component => panel.transform.FindComponent<T>(name);

        private static void Click(Component panel, string name) => Get<Button>(panel, name).onClick.Invoke();

        private static string BarText(string part) => Get<RectTransform>(P<PnlTM_MapTopBar>(), part).FindComponent<Text>().text;

        /// <summary>The icon of the fullscreen popup shown (each popup has its own), or null.</summary>
        private static string Popup()
        {
            var popup = P<PnlFullscreenPopup>();
            // Each popup's icon sprite is named for it, so the name tells which popup is up.
            return popup.gameObject.activeSelf ? Get<Image>(popup, "ImgIcon").sprite.name : null;
        }

        private static void Dismiss(string button = "BtnProceed")
        {
            // Does nothing with no popup up, so it may follow any step.
            if (Popup() != null)
                Click(P<PnlFullscreenPopup>(), button);
        }

        /// <summary>Runs frames for a second of real time, for the answer of a request nothing shows (the tournament's details).</summary>
        private static void Settle()
        {
            var clock = Stopwatch.StartNew();
            // Wall-clock time, not frame time: the answer comes over the network.
            Harness.RunUntil(() => clock.ElapsedMilliseconds > 1000);
        }

        private static TimeSpan Countdown(Component panel)
        {
            // "d:h:m:s": "0:01:30:05" is 1 h 30 min 5 s.
            int[] p = Get<Text>(panel, "TxtCountdown").text.Split(':').Select(int.Parse).ToArray();
            return new TimeSpan(p[0], p[1], p[2], p[3]);
        }

        private static readonly HttpClient http = new HttpClient();

        /// <summary>A request to the game server as another client would send it (the game's own base address).</summary>
        private static JsonNode Server(string path, string query)
        {
            // The path goes through the game's own URI builder, so the base address is the game's.
            string url = Harness.System<UriBuilderSystem>().GetAbsoluteUri(new FriendManagerSystem.ProfilePictureRequest(path));
            return JsonNode.Parse(http.GetStringAsync(url + "?" + query).Result);
        }

        /// <summary>Another player: registered (or already there), logged in, entered in Zürich; returns "pid=..&psk=..".</summary>
        private static string OtherPlayer(string name)
        {
            string account = $"email={name}@testmail.example&password=12345";
            // The answer is not read: a name already registered is fine, the login below works
            // either way.
            Server("register", $"nickname={name}&{account}");
            var login = Server("login", account);
            // tid=1 is Zürich; the session key goes as psk.
            string auth = $"tid=1&pid={login["id"]}&psk={login["session_key"]}";
            Server("enterTournament", auth);
            return auth;
        }

        // ---- jobs ----

        [Fact]
        public void ListOpensTheInfoOfEachTimeWindow()
        {
            Boot(device: false);
            var list = Server("getTournaments", "pid=-1").AsArray();
            Click(P<PnlMainMenu>(), "BtnTournaments");
            Assert.Equal(SUGGameStates.S_3_0_TM_TOURNAMENT_LIST, Harness.State);
            var content = Get<RectTransform>(P<PnlTM_TournamentList>(), "PnlContent");
            // Index 0 is running, 1 not yet started, 2 over; the list from the server is taken to
            // be in the same order.
            Assert.Equal(3, content.childCount);
            Action<int> open = i => content.GetChild(i).FindComponent<Button>().onClick.Invoke();
            TimeSpan Until(int i, string field) => EpochTime.DateTimeFromMilliseconds((long)list[i][field]) - DateTime.UtcNow;

            open(1);
            Assert.Equal(SUGGameStates.S_3_1_TM_TOURNAMENT_INFO_TOO_EARLY, Harness.State);
            // One frame, so the countdown text is written.
            Harness.Step();
            // ±2 s for the time between reading the list and reading the panel.
            Assert.InRange((Countdown(P<PnlTM_TournamentInfo_TooEarly>()) - Until(1, "timestamp_start")).TotalSeconds, -2, 2);
            Click(P<PnlMenuBar>(), "BtnBack");

            open(0);
            Assert.Equal(SUGGameStates.S_3_2_TM_TOURNAMENT_INFO, Harness.State);
            Harness.Step();
            Assert.InRange((Countdown(P<PnlTM_TournamentInfo_Active>()) - Until(0, "timestamp_end")).TotalSeconds, -2, 2);
            Click(P<PnlMenuBar>(), "BtnBack");

            open(2);
            var late = P<PnlTM_TournamentInfo_TooLate>();
            Assert.Equal(SUGGameStates.S_3_4_TM_TOURNAMENT_INFO_TOO_LATE, Harness.State);
            Assert.False(Get<Text>(late, "TxtCountdown").gameObject.activeSelf);
            Assert.False(Get<Button>(late, "BtnPlayNow").gameObject.activeSelf);
            Click(late, "BtnStats");
            var stats = P<PnlTM_StatsGlobal>();
            Harness.RunUntil(() => Get<Text>(stats, "TxtPages").text == "1/1", 10, "Lugano's leaderboard");
            Click(stats, "BtnProceed");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
        }

        [Fact]
        public void TooEarlyCountdownRunsOnServerTime()
        {
            Boot(device: false);
            var list = Server("getTournaments", "pid=-1").AsArray();
            // A device clock two hours behind the server's.
            Harness.System<SUGConfigReaderSystem>().Config.ct = EpochTime.CurrentMilliseconds + 2 * 3600000;
            Click(P<PnlMainMenu>(), "BtnTournaments");
            Get<RectTransform>(P<PnlTM_TournamentList>(), "PnlContent").GetChild(1).FindComponent<Button>().onClick.Invoke();
            Harness.Step();
            var untilStart = EpochTime.DateTimeFromMilliseconds((long)list[1]["timestamp_start"]) - DateTime.UtcNow.AddHours(2);
            Assert.InRange((Countdown(P<PnlTM_TournamentInfo_TooEarly>()) - untilStart).TotalSeconds, -2, 2);
        }

        [Fact]
        public void ListShowsEachTournamentOnceAfterAValidationRetry()
        {
            Boot(device: false);
            var validation = Harness.System<ValidationServerControlSystem>();
            int validated = 0;
            validation.OnValidationSuccessful += () => validated++;
            // A failed validation answer is retried; its success fetches the list again.
            validation.GetType().GetMethod("HandleException", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(validation, new object[] { new HttpRequestException("502 Bad Gateway") });
            Harness.RunUntil(() => validated > 0, 15, "the retry");
            Settle();
            Click(P<PnlMainMenu>(), "BtnTournaments");
            // Still three after the fetch of the retry, not six.
            Assert.Equal(3, Get<RectTransform>(P<PnlTM_TournamentList>(), "PnlContent").childCount);
        }

        [Fact]
        public void PlayNowEntersTheRunningTournamentAfterTheTutorialOnce()
        {
            string dir = Boot(device: false);
            var menu = P<PnlMainMenu>();
            Harness.RunUntil(() => Get<Text>(menu, "TxtLabel").text != "", 10, "play now");
            Assert.Equal("Play now in Zürich", Get<Text>(menu, "TxtLabel").text);
            Assert.True(Get<Button>(menu, "BtnPlayNow").gameObject.activeSelf);
            Click(menu, "BtnPlayNow");
            Assert.Equal(SUGGameStates.S_3_2_TM_TOURNAMENT_INFO, Harness.State);
            Settle();
            Click(P<PnlTM_TournamentInfo_Active>(), "BtnPlayNow");
            Assert.Equal(SUGGameStates.S_2_0_DR_TUTORIAL, Harness.State);
            Click(P<PnlDR_Tutorial>(), "BtnNext");
            Click(P<PnlDR_Tutorial>(), "BtnNext");
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);
            // The tutorial is recorded in the saved data.
            Assert.Contains("\"hasCompletedTournamentTutorial\":true", File.ReadAllText(Path.Combine(dir, "sug_data.json")));

            // enterTournament → getFriends → getTournamentPlayer, then the server's state: FIRST_HOLE until the player
            // (the GPS mock at hole 1) is reported at a starting hole.
            Assert.Equal("Initializing", Tmc.CurrentState.Name);
            Harness.RunUntil(() => Tmc.CurrentState.Name != "Initializing", 10, "initialized");
            Assert.Equal("FirstHole", Tmc.CurrentState.Name);
            Assert.True(P<PnlInfo_Top_Compact>().gameObject.activeSelf);
            Harness.RunUntil(() => Tmc.CurrentState.Name == "SelectTargetHole", 20, "starting hole");
            // The starting hole counts as completed.
            Assert.Equal(new long[] { 1 }, Poll.CurrentCompletedHoles);

            // Same directory: the saved flag lets Enter skip the tutorial.
            Boot(device: false, dir);
            Enter();
            Assert.Equal("SelectTargetHole", Tmc.CurrentState.Name);
        }

        [Fact]
        public void ReopenedInfoKeepsTheTournamentsDetailsForPlay()
        {
            Boot(device: false);
            var menu = P<PnlMainMenu>();
            Harness.RunUntil(() => Get<Text>(menu, "TxtLabel").text != "", 10, "play now");
            Click(menu, "BtnPlayNow");
            Settle();
            Click(P<PnlMenuBar>(), "BtnBack");
            // Zürich again, from the list (id 1, city 0): its details are already there, so play needs no wait.
            Get<RectTransform>(P<PnlTM_TournamentList>(), "PnlContent").GetChild(0).FindComponent<Button>().onClick.Invoke();
            Click(P<PnlTM_TournamentInfo_Active>(), "BtnPlayNow");
            Assert.Equal(SUGGameStates.S_2_0_DR_TUTORIAL, Harness.State);
            Click(P<PnlDR_Tutorial>(), "BtnNext");
            Click(P<PnlDR_Tutorial>(), "BtnNext");
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);
            Assert.Equal(1, Tmc.CurrentTournament?.TournamentId);
        }

        [Fact]
        public void MapShowsTheHolesSendsPositionsAndTakesOnlyAnOpenTargetHole()
        {
            Boot(device: false);
            Enter();
            var bar = P<PnlTM_MapTopBar>();
            Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<PolygonMarker>().Length);
            // The starting hole of four is done; "0 / 18" rises to "0 / 19" with the extra-ball
            // item below.
            Assert.Equal("1 / 4", BarText("PnlTargetsComplete"));
            Assert.Equal("0 / 18", BarText("PnlClubsRemaining"));
            Assert.Matches(@"^\d\d:\d\d$", BarText("PnlTimeRemaining"));

            // On a device with a decimal comma (de-DE) the numbers still go out with a decimal point.
            var culture = CultureInfo.CurrentCulture;
            using (var log = new ProgramsTests.LogCapture())
            {
                // The culture is changed only around the walk and restored in finally, so the
                // other tests keep theirs.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Walk(StartLat + 0.001, StartLng);
                    // 0.0009, not 0.001: float rounding and the timed hold may stop a little
                    // short.
                    Harness.RunUntil(() => Poll.CurrentLocation.Latitude > StartLat + 0.0009, 10, "position sent and polled");
                    Harness.Run(3);
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
                Assert.Matches(@"/sendPosition\?tid=1&lat=47\.\d+&lng=8\.\d+&", log.Text);
                Assert.Matches(@"/getWorldState\?tid=1&north=47\.\d+&south=47\.\d+&east=8\.\d+&west=8\.\d+&", log.Text);
            }

            // Hole 4, the final one, is refused for now: a popup, and the state stays.
            Target(4);
            Assert.Equal("Zielloch_900x900", Popup());
            Assert.Equal("SelectTargetHole", Tmc.CurrentState.Name);
            Dismiss();
            Target(3);
            Assert.Equal("Swing", Tmc.CurrentState.Name);
            Assert.False(P<PnlInfo_Top_Extended>().gameObject.activeSelf);

            // The map moves no further than half the tournament area's span beyond its north-east corner.
            var map = Harness.System<MapControlSystem>();
            // GeoPoint takes longitude first: the point is lng 9, lat 48.
            map.SetMapPosition(new GeoPoint(9, 48));
            Assert.Equal((8.5525, 47.3835), (Math.Round(map.Map.position.x, 4), Math.Round(map.Map.position.y, 4)));

            // Back (the Android key) after the in-game menu's "proceed" follows the history, to the map itself; once the
            // history is used up it does nothing.
            Click(bar, "BtnMenu");
            Click(P<PnlBurger_TMIngame>(), "BtnProceed");
            // The first Back goes to the map; the second has no history left and does nothing.
            Harness.System<GameStateSystem>().GoBack();
            Harness.System<GameStateSystem>().GoBack();
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);

            Click(bar, "BtnMenu");
            Assert.Equal(SUGGameStates.S_3_5_TM_MENU_INGAME, Harness.State);
            Click(P<PnlBurger_TMIngame>(), "BtnMainMenu");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            Assert.Equal("Standby", Tmc.CurrentState.Name);
            Assert.Null(Tmc.CurrentTournament);
        }

        [Fact]
        public void SwingIsSentAndTheServersResultReplayedWithItsPopups()
        {
            Boot(device: true);
            Enter();
            Target(3);
            var start = Poll.CurrentBallLocation;
            var hole = Hole(3);
            // On a device with a decimal comma (de-DE) the bearing still goes out with a decimal point.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Club 2, the iron, at 0.85: the 160 m shot checked below.
                Swing(2, start.GetBearing(hole.CenterPoint), 0.85f);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            // The iron at its optimal power: 160 m along the bearing (± its 2.5° deviation).
            Assert.InRange(start.GetDistanceKm(Poll.CurrentBallLocation) * 1000, 159, 161);
            Assert.True(P<PnlInfo_Top_Compact>().gameObject.activeSelf);

            // The shot above leaves the ball near enough for a single swing to hole it.
            Assert.Equal(1, PlayTo(3));
            Assert.Equal("T_Icon_Eingelocht", Popup());
            Assert.True(Get<Button>(P<PnlFullscreenPopup>(), "BtnOptional").gameObject.activeSelf);
            Dismiss();
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            Collect();
            Assert.Equal("SelectTargetHole", Tmc.CurrentState.Name);

            // Due east from hole 3 the boundary is 226 m away: the driver at full power loses the ball, which goes back.
            Target(2);
            var from = Poll.CurrentBallLocation;
            // The driver (club 3) due east at 1.5, an axis value of 7.5.
            Swing(3, 90, 1.5f);
            Assert.Equal("T_Icon_Sperrzone", Popup());
            Dismiss();
            Harness.RunUntil(() => Tmc.CurrentState.Name == "Swing", 10, "ball back");
            // Within a metre of where the ball was struck.
            Assert.True(from.GetDistanceKm(Poll.CurrentBallLocation) < 0.001);
        }

        [Fact]
        public void HoleCompletedScreenSharesTheHoleItsSwingsAndTheHolesLeft()
        {
            Boot(device: true);
            var ui = Harness.System<UISystem>().UiRoot;
            Add<PnlTM_HoleCompleted>(ui, "BtnShare: Button", "BtnProceed: Button", "TxtTitle: Text", "PnlRoundStats/PnlUsedSwings/TxtValue: Text",
                "PnlRoundStats/PnlDistance/TxtValue: Text", "PnlRoundStats/PnlTime/TxtValue: Text");
            // This panel is not built by TournamentPanels, so it is added and set up here by hand.
            var screen = ui.FindComponent<PnlTM_HoleCompleted>();
            screen.Init();
            Enter();
            Target(3);
            int swings = PlayTo(3);
            Dismiss();
            screen.Show();
            Click(screen, "BtnShare");
            var shared = (VoxelBusters.NativePlugins.ShareSheet)VoxelBusters.NativePlugins.NPBinding.Sharing.LastShownView;
            // Holes 1 and 3 done of four: two to go.
            Assert.Equal($"I holed Limmat in {swings} swings. 2 holes to go!", shared.Text);
        }

        [Fact]
        public void FirstSwingIntoTheHoleIsAHoleInOne()
        {
            // The closest start (30 m from hole 1) lies 229 m from hole 3: the driver's spread at that length makes a hit
            // likely, not sure, so a new player tries again.
            for (int attempt = 0; ; attempt++)
            {
                Boot(device: true);
                // Hole 3's centre, lng first.
                var toHole3 = new GeoPoint(StartLng, StartLat).GetBearing(new GeoPoint(8.542, 47.373));
                var start = new GeoPoint(StartLng, StartLat).Translate(29, toHole3);
                Stand(start.Latitude, start.Longitude);
                Enter();
                Target(3);
                var ball = Poll.CurrentBallLocation;
                double d = ball.GetDistanceKm(Hole(3).CenterPoint) * 1000;
                // 1.0 at 220 m, 1.5 at 300 m: 229 m gives 1.05625.
                Swing(3, ball.GetBearing(Hole(3).CenterPoint), (float)(1 + (d - 220) / 80 * 0.5));
                if (Popup() == "T_Icon_HoleInOne")
                {
                    Harness.RunUntil(() => Poll.CurrentCompletedHoles.Contains(3), 10, "hole 3 done");
                    return;
                }
                Assert.Null(Popup());
                // Attempts 0 to 5 make six; the sixth miss fails the test.
                Assert.True(attempt < 5, "no hole in one in six tries");
            }
        }

        [Fact]
        public void BallIsReachedOnFootOrResetToWhereItWasStruck()
        {
            Boot(device: false);
            Enter();
            Target(3);
            var start = Poll.CurrentBallLocation;
            // Power 0 in the editor: the recorder's own mock sets the shot.
            Swing(3, 0);
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            Assert.True(start.GetDistanceKm(Poll.CurrentBallLocation) > 0.04);

            // Tapping the own ball from afar brings the lost-ball popup; its optional button puts
            // the ball back where it was struck.
            var pressed = TapMap(Poll.CurrentBallLocation);
            Assert.Equal(MarkerType.GOLF_BALL_TM_OWN, pressed.Type);
            Assert.Equal("T_Icon_BallVerloren", Popup());
            Dismiss("BtnOptional");
            Harness.RunUntil(() => Tmc.CurrentState.Name == "Swing", 10, "ball reset");
            Assert.True(start.GetDistanceKm(Poll.CurrentBallLocation) < 0.001);
            Dismiss();

            Swing(3, 0);
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            Assert.True(start.GetDistanceKm(Poll.CurrentBallLocation) > 0.04);
            Collect(device: false);
            Assert.Equal("Swing", Tmc.CurrentState.Name);
        }

        [Fact]
        public void RejoiningWithTheBallInHandAsksForTheTargetHoleFirst()
        {
            string dir = Boot(device: true);
            Enter();
            Target(3);
            // A 7 m putt: the ball stays beside the player and is picked up on the next poll.
            Swing(0, 0, 0.1f);
            Harness.RunUntil(() => Tmc.CurrentState.Name == "Swing", 10, "ball collected");

            // A restart (the saved login signs in again) forgets the target hole; the server still has the ball in hand.
            Boot(device: true, dir, login: users => { });
            Enter();
            Assert.Equal("SelectTargetHole", Tmc.CurrentState.Name);
            Assert.Equal("Choose your target hole on the map.", Get<Text>(P<PnlInfo_Top_Compact>(), "TxtBody").text);
            Assert.False(Get<Button>(P<PnlMapShared>(), "BtnSwing").interactable);
            Target(2);
            Swing(0, 0, 0.1f);
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);
        }

        [Fact]
        public void LeavingMidHoleAndEnteringAgainAsksForTheTargetAndTimesOutAgain()
        {
            Boot(device: true);
            Enter();
            Target(3);
            // A server clock a minute past the tournament's end: the time-out popup comes with the next tick.
            var config = Harness.System<SUGConfigReaderSystem>().Config;
            // Sets ct to a minute past the end: with the end 20 min after the current server time,
            // ct = now + 21 min.
            Action pastTheEnd = () => config.ct = EpochTime.CurrentMilliseconds + 60000 +
                (long)(Tmc.CurrentTournament.End - config.CurrentServerTime).TotalMilliseconds;
            pastTheEnd();
            Harness.RunUntil(() => Popup() == "T_Icon_TimeOut", 10, "time-out popup");
            Dismiss();
            // Back inside the tournament, so it can be entered again.
            config.ct = EpochTime.CurrentMilliseconds;
            Click(P<PnlTM_MapTopBar>(), "BtnMenu");
            Click(P<PnlBurger_TMIngame>(), "BtnMainMenu");

            // Entering again in the same run: the ball is still in hand, the target is asked for again, the time-out shown again.
            Enter();
            Assert.Equal("SelectTargetHole", Tmc.CurrentState.Name);
            Target(2);
            pastTheEnd();
            Harness.RunUntil(() => Popup() == "T_Icon_TimeOut", 10, "second time-out popup");
        }

        [Fact]
        public void ItemsAreConsumedAndOtherPlayersAndTheirSwingsDrawn()
        {
            Boot(device: false);
            string name = Unique(), other = OtherPlayer(name);
            Server("sendPosition", $"{other}&lat={StartLat}&lng={StartLng}&ts=0");
            // A single sample: 3.5 / 5 = 0.7 raw power on the server.
            string samples = Uri.EscapeDataString("[{\"X\":3.5}]");
            // The second coordinate of the result is taken as the landing point.
            var swing = Server("sendSwing", $"{other}&bearing=180&club=1&json={samples}")["data"]["swing_result"]["coordinates"][1];
            var landing = new GeoPoint((double)swing["lng"], (double)swing["lat"]);
            var random = new System.Random();
            // Somewhere in lng 8.5370–8.5470, lat 47.3755–47.3780, in steps of 1e-5°.
            var elsewhere = new GeoPoint(8.5370 + random.Next(1000) * 1e-5, 47.3755 + random.Next(250) * 1e-5);
            Server("sendPosition", $"{other}&lat={elsewhere.Latitude}&lng={elsewhere.Longitude}&ts=0");
            Enter();
            Harness.Run(3);

            var item = new GeoPoint(8.5405, 47.3738);
            Assert.Equal(MarkerType.POWERUP_STATIC, TapMap(item)?.Type);
            Assert.Equal(MarkerType.PLAYER_AVATAR, TapMap(elsewhere)?.Type);
            var tags = Harness.System<UISystem>().UiRoot.FindComponent<RectTransform>("PnlSystemBarOffset");
            Harness.RunUntil(() => tags.GetComponentsInChildren<Text>().Any(t => t.name == "TxtName" && t.text == name), 10, "the player's tag");
            Harness.Run(15);
            Assert.Equal(MarkerType.GOLF_BALL_OTHER_PLAYER_ALPHA, TapMap(landing)?.Type);

            Walk(item.Latitude, item.Longitude);
            Harness.RunUntil(() => Popup() == "T_Icon_Club", 10, "extra ball consumed");
            // An item gives one swing more: 18 becomes 19.
            Harness.RunUntil(() => BarText("PnlClubsRemaining") == "0 / 19", 10, "a swing more");
            Walk(StartLat, StartLng);
            Harness.Run(3);
            Assert.NotEqual(MarkerType.POWERUP_STATIC, TapMap(item)?.Type);
        }

        [Fact]
        public void ATagReplacedByAnotherLeavesTheNextTagOfItsPlayerOpen()
        {
            Boot(device: false);
            var random = new System.Random();
            var a = new GeoPoint(8.5370 + random.Next(1000) * 1e-5, 47.3755 + random.Next(250) * 1e-5);
            // 0.0003° east of A, near enough for both on one screen.
            var b = new GeoPoint(a.Longitude + 0.0003, a.Latitude);
            string nameA = Unique(), nameB = Unique();
            Server("sendPosition", $"{OtherPlayer(nameA)}&lat={a.Latitude}&lng={a.Longitude}&ts=0");
            Server("sendPosition", $"{OtherPlayer(nameB)}&lat={b.Latitude}&lng={b.Longitude}&ts=0");
            Enter();
            Harness.Run(3);
            var tags = Harness.System<UISystem>().UiRoot.FindComponent<RectTransform>("PnlSystemBarOffset");
            bool Tagged(string name) => tags.GetComponentsInChildren<Text>().Any(t => t.name == "TxtName" && t.text == name);

            Assert.Equal(MarkerType.PLAYER_AVATAR, TapMap(a)?.Type);
            Harness.RunUntil(() => Tagged(nameA), 10, "A's tag");
            Assert.Equal(MarkerType.PLAYER_AVATAR, TapMap(b)?.Type);
            Harness.RunUntil(() => Tagged(nameB) && !Tagged(nameA), 10, "B's tag instead");
            // Moving the map closes B's tag; A's tag opened again stays while the map moves by less than its limit.
            var map = Harness.System<MapControlSystem>();
            // 0.001° moves past the tag's limit; the 0.00001° below stays within it.
            map.SetMapPosition(new GeoPoint(map.Map.position.x + 0.001, map.Map.position.y));
            Harness.Step();
            Assert.False(Tagged(nameB));
            Assert.Equal(MarkerType.PLAYER_AVATAR, TapMap(a)?.Type);
            Harness.RunUntil(() => Tagged(nameA), 10, "A's tag again");
            map.SetMapPosition(new GeoPoint(map.Map.position.x + 0.00001, map.Map.position.y));
            Harness.Step();
            Assert.True(Tagged(nameA));
        }

        [Fact]
        public void CompletingEveryHoleShowsTheStatsAndTheLeaderboard()
        {
            Boot(device: true);
            Enter();
            int swings = 0;
            var popups = new System.Collections.Generic.List<string>();
            // The final hole last: until the others are done it is refused.
            foreach (int id in new[] { 3, 2, 4 })
            {
                if (id != 3)
                {
                    Dismiss();
                    Collect();
                }
                Target(id);
                if (id == 4)
                    Harness.System<InfoPanelDisplaySystem>().OnShowInfoFullscreenIntent += (data, a, b) => popups.Add(data.SpritePath);
                swings += PlayTo(id);
            }
            // Every hole done wins over the hit: no hole popup, the completed screen.
            Assert.Equal("End", Tmc.CurrentState.Name);
            Assert.Equal(SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED, Harness.State);
            Assert.DoesNotContain(popups, p => p.EndsWith("T_Icon_Eingelocht") || p.EndsWith("T_Icon_HoleInOne"));
            var done = P<PnlTM_TournamentCompleted>();
            Harness.RunUntil(() => Get<Button>(done, "BtnShare").interactable, 10, "stats");
            Assert.Equal(swings.ToString(), Get<RectTransform>(done, "PnlUsedSwings").FindComponent<Text>("TxtValue").text);

            Click(done, "BtnStats");
            var stats = P<PnlTM_StatsGlobal>();
            string name = Harness.System<SUGUserManagementSystem>().LoginData.Username;
            var rows = Get<RectTransform>(stats, "PnlStatsContent");
            bool Shows(string field, string text) => rows.GetComponentsInChildren<Text>().Any(t => t.name == field && t.text == text);
            // Ten rows a page: page n starts at rank 10n + 1. Pages on until the player's own row
            // shows.
            for (int page = 0; !Shows("TxtUser", name); page++)
            {
                if (page > 0)
                    Click(stats, "BtnNextPage");
                Harness.RunUntil(() => Shows("TxtRank", (page * 10 + 1).ToString()), 10, "leaderboard page " + page);
            }
        }

        [Fact]
        public void LeaderboardPagesAllPlayersOrFriends()
        {
            Boot(device: true, login: users =>
            {
                OtherPlayer("Bob");
                // Alice comes in by the Facebook path; Bob only through the server.
                users.FBRegister("Alice", "alice.friend@testmail.example", "fb-alice", "token", "Alice", "Friend", "5555555555", "01.01.1990", "", "de",
                    "ios", r => users.Login("fb-alice", "token"));
            });
            var board = Server("getLeaderboard", "tid=1&page=0")["data"];
            // With fewer than two pages, players are added until the count read from page 0 passes
            // 10: from 3 rows, 8 more, giving 11 and a second page.
            for (int i = board["leaderboard"].AsArray().Count; (int)board["page_count"] < 2 && i <= 10; i++)
                OtherPlayer(Unique());
            Enter();

            Click(P<PnlTM_MapTopBar>(), "BtnStats");
            var stats = P<PnlTM_StatsGlobal>();
            var rows = Get<RectTransform>(stats, "PnlStatsContent");
            // Ten rows on a full page.
            Harness.RunUntil(() => Get<Text>(stats, "TxtPages").text.StartsWith("1/") && rows.childCount == 10, 10, "first page");
            Assert.True(Get<RectTransform>(stats, "PnlToggleFriends").gameObject.activeSelf);
            Click(stats, "BtnNextPage");
            Harness.RunUntil(() => Get<Text>(stats, "TxtPages").text.StartsWith("2/"), 10, "second page");

            Get<Toggle>(stats, "TglSelectFriends").isOn = true;
            // Friends only: two rows, one with the friend's gradient and one with the player's.
            Harness.RunUntil(() => Get<Text>(stats, "TxtPages").text == "1/1" && rows.childCount == 2, 10, "friends");
            var backgrounds = rows.GetComponentsInChildren<Image>().Where(i => i.name == "ImgBackground").Select(i => i.sprite?.name).ToList();
            Assert.Contains("T_UI_GradientFriend", backgrounds);
            Assert.Contains("T_UI_GradientPlayer", backgrounds);
            Click(stats, "BtnProceed");
            Assert.Equal(SUGGameStates.S_4_0_TM_MAP, Harness.State);
        }

        // ---- rules ----

        [Fact]
        public void TournamentStateFollowsServerTimeWithInclusiveBounds()
        {
            Boot(device: false);
            var config = Harness.System<SUGConfigReaderSystem>().Config;
            // A server clock two hours ahead of the device's.
            config.ct = EpochTime.CurrentMilliseconds + 2 * 3600000;
            DateTime server = config.CurrentServerTime;
            Assert.InRange((server - DateTime.UtcNow).TotalMinutes, 119, 121);

            // Measured against server time, not the device's.
            TournamentState State(double startMinutes, double endMinutes) =>
                new TournamentInfoData("X", server.AddMinutes(startMinutes), server.AddMinutes(endMinutes)).State;
            Assert.Equal(TournamentState.ACTIVE, State(-1, 1));
            // Within 0.6 s either side still counts as active: the bounds are inclusive.
            Assert.Equal(TournamentState.ACTIVE, State(-0.01, 0.01));
            Assert.Equal(TournamentState.NOT_STARTED, State(1, 2));
            Assert.Equal(TournamentState.OVER, State(-2, -0.01));

            var data = JsonConvert.DeserializeObject<TournamentData>(
                $"{{\"id\":9,\"city_id\":1,\"name\":\"X\",\"final_hole\":1,\"timestamp_start\":{EpochTime.MillisecondsFromDateTime(server.AddMinutes(-30))}," +
                $"\"timestamp_end\":{EpochTime.MillisecondsFromDateTime(server.AddMinutes(30))},\"holes\":[],\"boundaries\":[]}}");
            // Start 30 min before the server's time.
            Assert.Equal(TournamentState.ACTIVE, data.State);
            config.ct = EpochTime.CurrentMilliseconds;
            // State is worked out on each read: with ct back to now, the start lies 1.5 h ahead.
            Assert.Equal(TournamentState.NOT_STARTED, data.State);
        }

        /// <summary>
        /// ahc is the swings available, hic those used; both locations are at the start and every
        /// completed hole has ts 0.
        /// </summary>
        private static TournamentPlayerResponse PlayerAnswer(int state, int available, int used, params long[] completed) =>
            JsonConvert.DeserializeObject<TournamentPlayerResponse>(
                $"{{\"r\":3,\"data\":{{\"stats\":{{\"name\":\"X\",\"ahc\":{available},\"hic\":{used}}},\"completed_holes\":[{string.Join(",", completed.Select(c => $"{{\"id\":{c},\"ts\":0}}"))}]," +
                $"\"inventory\":[],\"score\":0,\"ball_location\":{{\"lng\":{StartLng},\"lat\":{StartLat},\"ts\":0}},\"player_location\":{{\"lng\":{StartLng},\"lat\":{StartLat},\"ts\":0}},\"player_state\":{state},\"starting_hole\":1}}}}");

        [Fact]
        public void ClientMachineFollowsTheServerWhileCollectingTheBall()
        {
            Boot(device: true);
            Enter();
            Target(3);
            Swing(0, 0, 0.1f);
            // A 7 m putt leaves the ball beside the player: collected on the next poll, the target kept.
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            // State 3 alone does not end the collecting; the next real poll does.
            Poll.HandleResponseExternal(PlayerAnswer(3, 18, 1, 1));
            Assert.Equal("CollectBall", Tmc.CurrentState.Name);
            Harness.RunUntil(() => Tmc.CurrentState.Name == "Swing", 10, "ball collected");
            Dismiss();

            Swing(0, 0, 0.1f);
            // The server ends the run (swings used up) while the ball is being collected.
            Poll.HandleResponseExternal(PlayerAnswer(4, 2, 2, 1));
            Assert.Equal("End", Tmc.CurrentState.Name);
            Assert.Equal(SUGGameStates.S_4_5_TM_TOURNAMENT_COMPLETED, Harness.State);
        }

        [Fact]
        public void PollingClampsItsRateAndLatchesUsedUpSwings()
        {
            // 500 ms is the lowest rate allowed.
            Assert.Throws<ArgumentOutOfRangeException>(() => new CountingPollingService(499));
            EngineStandIn.Reset();
            var service = new CountingPollingService(500);
            service.SetTickRate(500);
            service.Resume(1);
            // 500 ms over 2.01 s: 4 polls; then 1000 ms for 2.01 s adds 2.
            Harness.Run(2.01f);
            Assert.Equal(4, service.Polls);
            service.SetTickRate(1000);
            Harness.Run(2.01f);
            Assert.Equal(6, service.Polls);

            Boot(device: false);
            int consumed = 0, holeUpdates = 0;
            Poll.OnSwingsConsumed += () => consumed++;
            Poll.OnCompletedHolesUpdated += h => holeUpdates++;
            Poll.HandleResponseExternal(PlayerAnswer(3, 18, 18, 1));
            // The same used-up answer twice raises the event once.
            Poll.HandleResponseExternal(PlayerAnswer(3, 18, 18, 1));
            Assert.Equal(1, consumed);
            Assert.True(Poll.AllSwingsConsumed);
            // One swing more clears the flag, so the next use-up raises the event again.
            Poll.HandleResponseExternal(PlayerAnswer(3, 19, 18, 1));
            Assert.False(Poll.AllSwingsConsumed);
            Poll.HandleResponseExternal(PlayerAnswer(3, 19, 19, 1, 3));
            Assert.Equal(2, consumed);
            // Every response updates the completed holes, even when they are unchanged: four
            // answers, four updates.
            Assert.Equal(4, holeUpdates);
            Assert.Equal(new long[] { 1, 3 }, Poll.CurrentCompletedHoles);
        }

        [Fact]
        public void AOneTimePollCallbackMayAskForTheNextResponse()
        {
            Boot(device: false);
            int first = 0, second = 0;
            // A one-time callback that asks for another: the first answer runs only the first, the
            // second only the second.
            Poll.PollInstantly(r => { first++; Poll.PollInstantly(n => second++); });
            Poll.HandleResponseExternal(PlayerAnswer(3, 18, 1, 1));
            Poll.HandleResponseExternal(PlayerAnswer(3, 18, 1, 1));
            Assert.Equal((1, 1), (first, second));
        }
    }
}
