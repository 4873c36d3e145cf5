/*
 * Drives the game's start-up and menu screens end to end through Harness. Each test resets the
 * saved-data folder and builds the scene with only the panels and named children those screens
 * look up. It then runs frames, fires state triggers or invokes button clicks, and checks the
 * GameState, the visible panels, the opened URLs and the JSON in sug_data.json. The static helpers
 * are shared by all tests: Reset starts the server first, StartAtLogin seeds saved flags so
 * start-up lands at login, and ToMainMenu leaves login once the loading overlay has closed.
 * Passing an earlier folder back into Reset or StartAtLogin simulates the next start of the same
 * installation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Braravex.Core;
using Braravex.SOLBEVAN;
using Braravex.SOLBEVAN.UI;
using Braravex.SUG;
using Braravex.SUG.Networking;
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    public class MenuTests
    {
        /// <summary>A fresh (or the given: the next start's) saved-data folder, with the server up.</summary>
        internal static string Reset(string dir = null)
        {
            // The server must answer before the start, because the splash waits for validation
            // over HTTP.
            Harness.EnsureServer();
            return Harness.Reset(dir);
        }

        /// <summary>Adds the startup screens with the children they look up.</summary>
        internal static void StartupPanels(Transform root)
        {
            // Harness.Start calls this after building the scene and before the bootstrapper, so
            // each panel finds its children when it wakes. A name such as
            // "PnlSlideSequence/PnlPagination" creates nested children.
            Harness.Panel<PnlSplashScreen>(root);
            Harness.Panel<PnlBackground>(root);
            Harness.Panel<PnlLanguageSelection>(root, ("PnlButtonArea", typeof(RectTransform)));
            Harness.Panel<PnlIntroSlides>(root, ("ImgSmartLogo", typeof(Button)), ("BtnProceed", typeof(Button)),
                ("PnlSlideSequence/PnlPagination", typeof(ToggleGroup)), ("PnlSlideSequence/PnlContent", typeof(RectTransform)));
        }

        /// <summary>
        /// Pairs every name with the same component type, in the form Harness.Panel takes for its
        /// children.
        /// </summary>
        internal static (string, Type)[] Named(Type type, params string[] names)
        {
            return names.Select(n => (n, type)).ToArray();
        }

        /// <summary>The main menu with the children it looks up (DrivingRangeTests and TournamentTests add it too).</summary>
        internal static void MainMenu(Transform root)
        {
            // Append adds the play button's TxtLabel after the buttons, so Harness.Child finds
            // BtnPlayNow and nests the Text inside it.
            Harness.Panel<PnlMainMenu>(root, Named(typeof(Button), "BtnPlayNow", "BtnTournaments", "BtnRules", "BtnSettings",
                "BtnDrivingRange", "BtnSwingRecorder", "BtnSmartLogo", "BtnBlickAmAbend").Append(("BtnPlayNow/TxtLabel", typeof(Text))).ToArray());
        }

        /// <summary>The settings screen with the children it looks up (AccountTests adds it too).</summary>
        internal static PnlSettings SettingsPanel(Transform root) => Harness.Panel<PnlSettings>(root,
            Named(typeof(Toggle), "TglButtonCityZuerich", "TglButtonCityBasel", "TglButtonCityLugano", "TglButtonCityGenf",
                "TglButtonHandLeft", "TglButtonHandRight", "TglButtonLanguageDe", "TglButtonLanguageFr", "TglButtonLanguageIt", "TglButtonPushMsg")
            .Concat(Named(typeof(Text), "TxtNameValue", "TxtRealNameValue", "TxtEmailValue", "TxtTelValue", "TxtBirthdayValue"))
            .Concat(new[] { ("BtnSave", typeof(Button)), ("BtnBack", typeof(Button)), ("Scroll", typeof(ScrollRect)) }).ToArray());

        /// <summary>Starts with the language and intro done (saved), and waits at the login until the editor's throwaway user is logged in.</summary>
        internal static string StartAtLogin(Action<Transform> panels, string dir = null, bool android = false)
        {
            // A given folder stands for a later start, so the seed file is not written and
            // whatever the earlier run saved is read instead.
            bool nextStart = dir != null;
            dir = Reset(dir);
            if (!nextStart)
                File.WriteAllText(Path.Combine(dir, "sug_data.json"), "{\"playerSettings\":{\"currentLanguage\":\"de\"},\"hasCompletedIntroTutorial\":true}");
            // This has to follow Reset, which sets the Windows editor platform, and come before
            // Start.
            if (android)
                EngineStandIn.Platform = RuntimePlatform.Android;
            // Every caller gets the main menu, the active-tournament info, the loading overlay and
            // the background, followed by its own panels.
            Harness.Start(root =>
            {
                MainMenu(root);
                Harness.Panel<PnlTM_TournamentInfo_Active>(root, ("TxtCountdown", typeof(Text)), ("TxtSubtitle", typeof(Text)),
                    ("BtnDrivingRange", typeof(Button)), ("BtnStats", typeof(Button)), ("BtnPlayNow", typeof(Button)));
                Harness.Panel<PnlLoadingOverlay>(root, ("TxtBody", typeof(Text)), ("ImgIcon", typeof(Image)));
                Harness.Panel<PnlBackground>(root);
                panels?.Invoke(root);
            });
            // The wait allows up to 20 real seconds for both the login state and a logged-in user.
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN && Harness.System<SUGUserManagementSystem>().IsLoggedIn, 20, "login");
            return dir;
        }

        /// <summary>What the login screen does once its user is logged in.</summary>
        internal static void ToMainMenu()
        {
            // The trigger is fired only while still at login. The wait then lasts until the
            // loading overlay, shown while the tournaments are fetched, is hidden.
            if (Harness.State == SUGGameStates.S_0_2_LOGIN)
                Harness.System<GameStateSystem>().Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
            Harness.RunUntil(() => !UI<PnlLoadingOverlay>().IsActive, 20, "the tournaments");
        }

        internal static void Click(Braravex.Core.UI.UIPanel panel, string button)
        {
            // Asserting that the panel is active first makes a click on a hidden screen fail the
            // test rather than quietly run its handler.
            Assert.True(panel.IsActive, panel.name + " is shown");
            panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        internal static T UI<T>() where T : Braravex.Core.UI.UIPanel
        {
            return Harness.System<Braravex.Core.UI.UISystem>().GetPanel<T>();
        }

        /// <summary>
        /// The file is read afresh from disk on every call, so assertions see the latest write.
        /// </summary>
        internal static JObject SavedData(string dir)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(dir, "sug_data.json")));
        }

        [Fact]
        public void FirstStartGoesThroughSplashLanguageAndIntroToLoginAndTheNextStartSkipsThem()
        {
            string dir = Reset();
            Harness.Start(StartupPanels);
            Assert.Equal(SUGGameStates.S_0_4_SPLASH_SCREEN, Harness.State);
            Assert.True(UI<PnlBackground>().IsActive);

            // The splash waits for validation (then the editor's throwaway user logs in) and for its minimum time (2.5 s).
            var users = Harness.System<SUGUserManagementSystem>();
            // Frames of 0.0002 s with 2 ms real sleeps let the HTTP login finish while game time
            // barely moves. This is why Time.time is still under 2.2 s here.
            var clock = Stopwatch.StartNew();
            while (!users.IsLoggedIn && clock.Elapsed.TotalSeconds < 20)
            {
                Thread.Sleep(2);
                EngineStandIn.RunFrame(0.0002f);
            }
            Assert.True(users.IsLoggedIn);
            Assert.InRange(Time.time, 0f, 2.2f);
            // Running up to 2.3 s of game time keeps the splash showing. Another 0.3 s passes the
            // 2.5 s minimum and reaches language selection.
            Harness.Run(2.3f - Time.time);
            Assert.Equal(SUGGameStates.S_0_4_SPLASH_SCREEN, Harness.State);
            Harness.Run(0.3f);
            Assert.Equal(SUGGameStates.S_0_0_LANGUAGE_SELECTION, Harness.State);

            // One button per language, labelled in its own language; the choice is saved and applied.
            var buttons = UI<PnlLanguageSelection>().GetComponentsInChildren<Button>();
            Assert.Equal(new[] { "deutsch", "français", "italiano" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
            // Index 2 is "italiano", which maps to the code "it".
            buttons[2].onClick.Invoke();
            Assert.Equal("it", LocalizationManager.CurrentLanguageCode);
            Assert.Equal("it", (string)SavedData(dir)["playerSettings"]["currentLanguage"]);
            Assert.Equal(SUGGameStates.S_0_1_INTRO_SLIDES, Harness.State);

            // Three slides; the proceed button appears on the last one, which saves the flag.
            var intro = UI<PnlIntroSlides>();
            var proceed = intro.transform.Find("BtnProceed").gameObject;
            var dots = intro.GetComponentsInChildren<Toggle>();
            Assert.Equal(3, dots.Length);
            Assert.Equal(0, intro.CurrentSlideIndex);
            // The middle slide keeps the proceed button hidden and the intro flag false.
            dots[1].isOn = true;
            Assert.False(proceed.activeSelf);
            Assert.False((bool)SavedData(dir)["hasCompletedIntroTutorial"]);
            // Reaching the last slide both shows the button and saves the flag, before the button
            // is clicked.
            dots[2].isOn = true;
            Assert.True(proceed.activeSelf);
            Assert.True((bool)SavedData(dir)["hasCompletedIntroTutorial"]);
            proceed.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(SUGGameStates.S_0_2_LOGIN, Harness.State);

            // The next start reads the saved flags: splash, then straight to login.
            Reset(dir);
            Harness.Start(StartupPanels);
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN, 20, "login");
        }

        [Fact]
        public void LanguageChosenOnOneStartIsStillInUseOnTheNext()
        {
            // Slide returns the text of the intro panel's TxtDescription child.
            string Slide() => UI<PnlIntroSlides>().GetComponentsInChildren<Text>().First(t => t.name == "TxtDescription").text;
            string dir = Reset();
            Harness.Start(StartupPanels);
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_0_LANGUAGE_SELECTION, 20, "language selection");
            // Index 1 is "français", so the intro description comes out in French.
            UI<PnlLanguageSelection>().GetComponentsInChildren<Button>()[1].onClick.Invoke();
            Assert.Equal("Jouez au golf dans les rues de votre ville : la carte est votre parcours.", Slide());

            // Another installation (a data folder of its own) starts in the table's first language; this one's next start in French.
            Reset();
            // A fresh folder brings the language back to "en".
            Assert.Equal("en", LocalizationManager.CurrentLanguageCode);
            Reset(dir);
            Harness.Start(StartupPanels);
            // The earlier run saved French but stopped before the last slide, so this start goes
            // to the intro slides instead of login.
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_1_INTRO_SLIDES, 20, "intro");
            Assert.Equal("fr", LocalizationManager.CurrentLanguageCode);
            Assert.Equal("Jouez au golf dans les rues de votre ville : la carte est votre parcours.", Slide());
        }

        [Fact]
        public void TermsMainMenuRulesAndMenuBarLeadToTheirScreensAndBack()
        {
            StartAtLogin(root =>
            {
                Harness.Panel<PnlTerms>(root, ("BtnBack", typeof(Button)));
                Harness.Panel<PnlRules>(root, Named(typeof(Button), "BtnTutorial", "BtnBack", "BtnGuidebook", "BtnRules", "BtnFaq"));
                Harness.Panel<PnlMenuBar>(root, Named(typeof(Button), "BtnBack", "BtnMenu"));
            });
            var states = Harness.System<GameStateSystem>();

            // Terms open from user creation and lead back to it.
            states.Fire(SUGGameStateTriggers.ON_GOTO_CREATE_USER);
            states.Fire(SUGGameStateTriggers.ON_GOTO_TERMS);
            Assert.True(UI<PnlTerms>().IsActive);
            Click(UI<PnlTerms>(), "BtnBack");
            Assert.Equal(SUGGameStates.S_0_3_CREATE_USER, Harness.State);
            states.Fire(GameStateSystem.ON_BACK);
            Assert.Equal(SUGGameStates.S_0_2_LOGIN, Harness.State);

            // The main menu asks for the tournaments behind the loading overlay; the media partner shows in German.
            states.Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);
            // The overlay is up right after the trigger; ToMainMenu then waits for it to close.
            Assert.True(UI<PnlLoadingOverlay>().IsActive);
            ToMainMenu();
            var menu = UI<PnlMainMenu>();
            Assert.True(menu.IsActive && UI<PnlBackground>().IsActive);
            // The media-partner button shows because the seeded language is "de".
            Assert.True(menu.transform.Find("BtnBlickAmAbend").gameObject.activeSelf);
            Click(menu, "BtnSmartLogo");
            Click(menu, "BtnBlickAmAbend");
            // The URLs are recorded in click order: the logo link first, then the media partner.
            Assert.Equal(new[] { "http://www.sponsor.example", "http://www.mediapartner.example/" }, EngineStandIn.OpenedUrls);

            // Rules open the guidebook, rules and FAQ links of the current language; back returns.
            Click(menu, "BtnRules");
            Assert.Equal(SUGGameStates.S_1_3_RULES, Harness.State);
            Assert.False(menu.IsActive);
            // Clearing the list leaves only the three rules links to compare.
            EngineStandIn.OpenedUrls.Clear();
            foreach (var link in new[] { "BtnGuidebook", "BtnRules", "BtnFaq" })
                Click(UI<PnlRules>(), link);
            Assert.Equal(new[] { "http://www.game.example/en/guidebook", "http://www.game.example/en/rules", "http://www.game.example/en/faq" }, EngineStandIn.OpenedUrls);
            Click(UI<PnlRules>(), "BtnBack");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);

            // The menu bar of the tournament list: back to the main menu, burger to the pause menu.
            Click(menu, "BtnTournaments");
            Assert.Equal(SUGGameStates.S_3_0_TM_TOURNAMENT_LIST, Harness.State);
            // Back from the tournament list returns to the main menu and hides the menu bar again.
            Click(UI<PnlMenuBar>(), "BtnBack");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            Assert.False(UI<PnlMenuBar>().IsActive);
            Click(menu, "BtnTournaments");
            // Opening the tournaments again gives the burger button, which leads to the pause
            // menu.
            Click(UI<PnlMenuBar>(), "BtnMenu");
            Assert.Equal(SUGGameStates.S_2_9_PAUSE_MENU, Harness.State);
        }

        [Fact]
        public void SettingsAreSavedAndShownOnTheNextVisitAndTheNextStart()
        {
            Action<Transform> settings = root => SettingsPanel(root);
            string dir = StartAtLogin(settings);
            ToMainMenu();
            Click(UI<PnlMainMenu>(), "BtnSettings");
            var panel = UI<PnlSettings>();
            Assert.Equal(SUGGameStates.S_1_2_SETTINGS, Harness.State);
            Toggle Tgl(string name) => panel.transform.Find(name).GetComponent<Toggle>();
            // Lists the names of the toggles that are on, in child order.
            string[] shown() => panel.GetComponentsInChildren<Toggle>().Where(t => t.isOn).Select(t => t.name).ToArray();
            // The e-mail field shows the logged-in user's name.
            Assert.Equal(Harness.System<SUGUserManagementSystem>().LoginData.Username, panel.transform.Find("TxtEmailValue").GetComponent<Text>().text);
            // The defaults are right hand, German and push messages on, with no city chosen.
            Assert.Equal(new[] { "TglButtonHandRight", "TglButtonLanguageDe", "TglButtonPushMsg" }, shown());

            // Cities are saved as they are tapped; the language applies at once; Save writes all and goes back.
            Tgl("TglButtonCityBasel").isOn = true;
            Tgl("TglButtonCityGenf").isOn = true;
            // Taps on Basel and Genf are saved at once, as the list [1, 3].
            Assert.Equal(new[] { 1, 3 }, SavedData(dir)["playerSettings"]["subscribedToTournaments"].ToObject<int[]>());
            // Turning Basel off here leaves only Genf, so the save below must write [3].
            Tgl("TglButtonCityBasel").isOn = false;
            Tgl("TglButtonHandLeft").isOn = true;
            Tgl("TglButtonLanguageFr").isOn = true;
            Assert.Equal("fr", LocalizationManager.CurrentLanguageCode);
            Tgl("TglButtonPushMsg").isOn = false;
            string[] chosen = { "TglButtonCityGenf", "TglButtonHandLeft", "TglButtonLanguageFr" };
            Assert.Equal(chosen, shown());
            // Save writes the hand, the language and the push setting, then returns to the main
            // menu.
            Click(panel, "BtnSave");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            var saved = SavedData(dir)["playerSettings"];
            Assert.Equal(new[] { 3 }, saved["subscribedToTournaments"].ToObject<int[]>());
            Assert.True((bool)saved["isLeftHanded"]);
            Assert.Equal("fr", (string)saved["currentLanguage"]);
            Assert.False((bool)saved["allowsPushMessages"]);

            Click(UI<PnlMainMenu>(), "BtnSettings");
            // Reopening the screen shows the same toggles, read back from the settings.
            Assert.Equal(chosen, shown());

            // The next start shows the saved settings again (and no media partner outside German).
            StartAtLogin(settings, dir);
            ToMainMenu();
            Assert.False(UI<PnlMainMenu>().transform.Find("BtnBlickAmAbend").gameObject.activeSelf);
            Click(UI<PnlMainMenu>(), "BtnSettings");
            panel = UI<PnlSettings>();
            Assert.Equal(chosen, shown());
        }

        [Fact]
        public void TheSwingRecorderRecordsValidatesAndLogsTheRatedSwing()
        {
            // The recorder's buttons sit in four sub-panels, so each name carries its sub-panel
            // path.
            StartAtLogin(root => Harness.Panel<PnlSwingRecorder>(root, new[] { "PnlRecording/BtnRecordSwing", "PnlEvaluation/BtnRateGood",
                "PnlEvaluation/BtnRateBad", "PnlMenu/BtnRestart", "PnlMenu/BtnQuit", "PnlSkill/BtnSkill_0", "PnlSkill/BtnSkill_1", "PnlSkill/BtnSkill_2" }
                .Select(n => (n, typeof(Button))).ToArray()));
            ToMainMenu();
            var clubs = Harness.System<ClubSelectorSystem>();
            // The driver club is selected before the recorder opens.
            clubs.Select(clubs.GetByUID("DRIVER"));
            Click(UI<PnlMainMenu>(), "BtnSwingRecorder");
            Assert.Equal(SUGGameStates.SWING_RECORDER, Harness.State);
            var recorder = UI<PnlSwingRecorder>();
            string[] shown() => new[] { "PnlRecording", "PnlEvaluation", "PnlMenu", "PnlSkill" }.Where(n => recorder.transform.Find(n).gameObject.activeSelf).ToArray();
            // The skill choice comes first, and picking level 1 swaps to the recording panel.
            Assert.Equal(new[] { "PnlSkill" }, shown());
            Click(recorder, "PnlSkill/BtnSkill_1");
            Assert.Equal(new[] { "PnlRecording" }, shown());
            Harness.Step();

            // Hold the button to record (the editor samples its sine mock); a long enough swing is valid and hit.
            var record = recorder.transform.Find("PnlRecording/BtnRecordSwing").GetComponent<Braravex.Engine.UI.UGUIButtonEventDispatcherMB>();
            // Counting the saved objects first lets the test check that exactly one entry is added
            // per rated swing.
            int logged = Parse.ParseObject.StandInSaved.Count;
            // Pointer down and up bracket 1.5 s of frames, which is long enough to count as a
            // valid swing.
            record.OnPointerDown(null);
            Harness.Run(1.5f);
            record.OnPointerUp(null);
            Assert.Equal(new[] { "PnlEvaluation" }, shown());
            // The valid swing shows the evaluation panel and plays the hit1 clip.
            Assert.Contains(GameObject.Find("AudioSystem").GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "hit1");

            // The rating logs the swing with its quality, skill level and the player's judgement.
            Click(recorder, "PnlEvaluation/BtnRateGood");
            Assert.Equal(new[] { "PnlMenu" }, shown());
            var entry = Parse.ParseObject.StandInSaved.Last();
            Assert.Equal(logged + 1, Parse.ParseObject.StandInSaved.Count);
            Assert.Equal("RecordedEvaluatedSwing", entry.ClassName);
            // The skill level is 1 because BtnSkill_1 was picked.
            Assert.Equal(1, entry["SkillLevel"]);
            Assert.Equal(true, entry["PerceivedAsGoodSwing"]);
            Assert.InRange((float)entry["Quality"], 0f, 1f);
            // The raw swing for the 1.5 s hold must hold between 40 and 50 samples.
            Assert.InRange(JObject.Parse((string)entry["SwingJson"])["rawSwing"]["samples"].Count(), 40, 50);

            // Again: a short swing is discarded and the recorder waits for another.
            Click(recorder, "PnlMenu/BtnRestart");
            record.OnPointerDown(null);
            // A 0.3 s hold is too short: the recording panel stays, and the count of saved entries
            // does not change.
            Harness.Run(0.3f);
            record.OnPointerUp(null);
            Assert.Equal(new[] { "PnlRecording" }, shown());
            Assert.Equal(logged + 1, Parse.ParseObject.StandInSaved.Count);
            record.OnPointerDown(null);
            Harness.Run(1.5f);
            record.OnPointerUp(null);
            Click(recorder, "PnlEvaluation/BtnRateBad");
            // Rating the second valid swing as bad logs false for the player's judgement.
            Assert.Equal(false, Parse.ParseObject.StandInSaved.Last()["PerceivedAsGoodSwing"]);
            Click(recorder, "PnlMenu/BtnQuit");
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
        }

        [Fact]
        public void TheAndroidBackKeyGoesBackThroughTheHistory()
        {
            StartAtLogin(root =>
            {
                Harness.Child(root, "PnlSystemBarOffset", typeof(RectTransform));
                Harness.Child(root, "PnlSystemBarBG", typeof(RectTransform));
                Harness.Panel<PnlMenuBar>(root, Named(typeof(Button), "BtnBack", "BtnMenu"));
            }, android: true);
            // On Android the screen is not full screen and the system-bar background stays hidden.
            Assert.False(Screen.fullScreen);
            Assert.False(Harness.System<Braravex.Core.UI.UISystem>().UiRoot.Find("PnlSystemBarBG").gameObject.activeSelf);
            ToMainMenu();
            var states = Harness.System<GameStateSystem>();
            // Back presses Escape for one frame and releases it for the next, so every call is
            // seen as a fresh press.
            void Back()
            {
                Input.SetKey(KeyCode.Escape, true);
                Harness.Step();
                Input.SetKey(KeyCode.Escape, false);
                Harness.Step();
            }

            // Back from rules and settings (to the screen below them), and from the pause menu, which is left off the history.
            Click(UI<PnlMainMenu>(), "BtnRules");
            Back();
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            Click(UI<PnlMainMenu>(), "BtnSettings");
            Back();
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            Click(UI<PnlMainMenu>(), "BtnTournaments");
            Click(UI<PnlMenuBar>(), "BtnMenu");
            Assert.Equal(SUGGameStates.S_2_9_PAUSE_MENU, Harness.State);
            Back();
            Assert.Equal(SUGGameStates.S_3_0_TM_TOURNAMENT_LIST, Harness.State);
            Back();
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);

            // The main menu is the root: back stays there.
            bool fromRoot = false;
            // The handler is added before the last press, so only a back at the main menu sets the
            // flag.
            states.OnBackFromRootState += () => fromRoot = true;
            Back();
            Assert.True(fromRoot);
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
        }

        [Fact]
        public void TheStartupRouteFollowsTheSavedFlagsAndTheTutorialReturnsWhereItWasOpened()
        {
            // StartWith writes the given saved data and starts without panels. It then waits until
            // the splash has been left and a user is logged in.
            GameStateSystem StartWith(string saved)
            {
                string dir = Reset();
                File.WriteAllText(Path.Combine(dir, "sug_data.json"), saved);
                Harness.Start();
                Harness.RunUntil(() => Harness.State != SUGGameStates.S_0_4_SPLASH_SCREEN && Harness.System<SUGUserManagementSystem>().IsLoggedIn, 20, "splash");
                return Harness.System<GameStateSystem>();
            }

            // Intro done but no language: language, then straight to login.
            var states = StartWith("{\"hasCompletedIntroTutorial\":true}");
            Assert.Equal(SUGGameStates.S_0_0_LANGUAGE_SELECTION, Harness.State);
            states.Fire(SUGGameStateTriggers.ON_PROCEED);
            Assert.Equal(SUGGameStates.S_0_2_LOGIN, Harness.State);

            // A language but no intro: the intro slides.
            states = StartWith("{\"playerSettings\":{\"currentLanguage\":\"it\"}}");
            Assert.Equal(SUGGameStates.S_0_1_INTRO_SLIDES, Harness.State);
            // Proceeding from the intro, then firing the parent-menu trigger, reaches the main
            // menu for the tutorial checks below.
            states.Fire(SUGGameStateTriggers.ON_PROCEED);
            states.Fire(SUGGameStateTriggers.ON_GOTO_PARENT_MENU);

            // The tutorial proceeds to where it was opened from: rules → main menu, main menu → driving-range menu.
            states.Fire(SUGGameStateTriggers.ON_GOTO_RULES);
            states.Fire(SUGGameStateTriggers.ON_SHOW_TUTORIAL);
            Assert.Equal(SUGGameStates.S_2_0_DR_TUTORIAL, Harness.State);
            states.Fire(SUGGameStateTriggers.ON_PROCEED);
            Assert.Equal(SUGGameStates.S_1_0_MAIN_MENU, Harness.State);
            states.Fire(SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE);
            Assert.Equal(SUGGameStates.S_2_0_DR_TUTORIAL, Harness.State);
            states.Fire(SUGGameStateTriggers.ON_PROCEED);
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);

            // Once the tutorial is done the driving range opens directly; the replay ignores back.
            states.Fire(GameStateSystem.ON_BACK);
            Harness.System<SUGPersistentDataSystem>().GetData().hasCompletedDrivingRangeTutorial = true;
            states.Fire(SUGGameStateTriggers.ON_GOTO_DRIVING_RANGE);
            Assert.Equal(SUGGameStates.S_2_1_DR_MENU, Harness.State);
            // Play, proceed, swing mode and swing complete lead to the replay. ON_BACK there
            // leaves the state unchanged, and ON_REPLAY_FINISHED moves to the map.
            states.Fire(SUGGameStateTriggers.ON_PLAY);
            states.Fire(SUGGameStateTriggers.ON_PROCEED);
            states.Fire(SUGGameStateTriggers.ON_GOTO_SWING_MODE);
            states.Fire(SUGGameStateTriggers.ON_SWING_COMPLETE);
            states.Fire(GameStateSystem.ON_BACK);
            Assert.Equal(SUGGameStates.S_2_3_2_DR_REPLAY, Harness.State);
            states.Fire(SUGGameStateTriggers.ON_REPLAY_FINISHED);
            Assert.Equal(SUGGameStates.S_2_3_DR_MAP, Harness.State);
        }
    }
}
