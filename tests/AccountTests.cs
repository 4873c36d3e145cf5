/*
 * Each test starts the game through StartGame, which resets the harness folder, writes a save file
 * with the language and intro already done, starts the game with the panels that the test's
 * callback builds, and waits for validation and, unless told not to, for the login state. The
 * panel factories create child objects with the paths and components that each panel looks up.
 * Get, Type and Click then drive those children the way a user would. Invoke reaches private
 * handlers by reflection, so a test can feed in a server answer or a failure directly. Each test
 * instance draws its own tag, so the accounts it creates on the shared server don't collide with
 * earlier runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using Braravex.SOLBEVAN;
using Braravex.SUG;
using Braravex.SUG.Constants;
using Braravex.SUG.Networking;
using Braravex.SUG.Persistency;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Braravex.Tests
{
    /// <summary>
    /// The account jobs through the real systems and panels against the stand-in server, as on a device
    /// (no throwaway user), with the language and intro already done so that the splash leads to the login.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// The one password that Register, FillForm and the login steps all use, so an account made
        /// by one helper can be logged into by another.
        /// </summary>
        private const string PASSWORD = "secret1";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets six fresh hex characters;
        /// "T" plus the tag is 7 characters, inside the 3 to 10 that the create form accepts.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// xUnit calls this after each test; it clears the Facebook login and graph answer, and
        /// resets the engine so the platform and editor flags don't carry into the next test.
        /// </summary>
        public void Dispose()
        {
            FB.SetStandInLogin(null, null);
            FB.SetStandInGraphResult(null);
            EngineStandIn.Reset();
        }

        [Fact]
        public void ServerDownShowsThePopupAndRetriesUntilValidated()
        {
            PnlFullscreenPopup popup = null;
            StartGame(null, root => popup = Popup(root), false);
            var validation = Harness.System<ValidationServerControlSystem>();
            int validated = 0;
            validation.OnValidationSuccessful += () => validated++;

            // Feeds the handler the failure of a validation request; the popup must then show the
            // internet icon with no proceed button, so the user can't dismiss it.
            Invoke(validation, "HandleException", new HttpRequestException("502 Bad Gateway"));
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("T_Icon_Internet", Get<Image>(popup, "ImgIcon").sprite.name);
            Assert.False(Get<Button>(popup, "BtnProceed").gameObject.activeSelf);
            // Four seconds on, the popup is still up and nothing has validated; the retry must
            // succeed within the next 15 seconds, after which the popup hides.
            Harness.Run(4);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal(0, validated);
            Harness.RunUntil(() => validated > 0, 15, "the retry");
            Assert.False(popup.gameObject.activeSelf);
        }

        [Fact]
        public void AnOutdatedVersionBlocksOnlyTheMobilePlatformItNames()
        {
            PnlFullscreenPopup popup = null;
            StartGame(null, root => popup = Popup(root), false);
            var validation = Harness.System<ValidationServerControlSystem>();
            int validated = 0;
            validation.OnValidationSuccessful += () => validated++;
            // Builds a validation answer whose version block gives the iOS and Android figures;
            // the server and tile parts are there so the answer is complete.
            ValidationResponse Status(int ios, int android) => JsonConvert.DeserializeObject<ValidationResponse>(
                "{\"version\":{\"ios\":" + ios + ",\"android\":" + android + "},\"server\":{\"protocol\":\"http\",\"host\":\"localhost\",\"port\":8088,\"path\":\"sug\"},\"tiles\":" +
                "{\"url\":\"https://b.tiles.mapbox.com\",\"account\":\"standin\",\"mapId\":\"streets\",\"accessToken\":\"none\",\"version\":\"v4\",\"encoding\":\"png32\"}}");

            // On the platform that EngineStandIn starts with, 1/2 validates; on Android, 2/1
            // validates too, so only the Android figure counts there.
            Invoke(validation, "HandleResponse", Status(1, 2));
            Assert.Equal(1, validated);
            EngineStandIn.Platform = RuntimePlatform.Android;
            Invoke(validation, "HandleResponse", Status(2, 1));
            Assert.Equal(2, validated);
            Assert.False(popup.gameObject.activeSelf);

            // On Android the figure 2 blocks: validation does not fire and the popup shows the
            // outdated icon with no way to proceed.
            Invoke(validation, "HandleResponse", Status(1, 2));
            Assert.Equal(2, validated);
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("T_Icon_OutdatedVersion", Get<Image>(popup, "ImgIcon").sprite.name);
            Assert.False(Get<Button>(popup, "BtnProceed").gameObject.activeSelf);
        }

        [Fact]
        public void CreateUserChecksTheFormRefusesTakenNamesRegistersAndLogsIn()
        {
            PnlLogin login = null;
            PnlCreateUser panel = null;
            string dir = StartGame(null, root => { login = LoginPanel(root); panel = CreateUserPanel(root); });
            var users = Harness.System<SUGUserManagementSystem>();
            // Takes the "T" name and the "taken" address up front, so the loop below can run into
            // each one separately.
            Register("T" + tag, "taken" + tag + "@example.ch");
            Click(Harness.Child(login.transform, "BtnRegister"));
            Assert.Equal(SUGGameStates.S_0_3_CREATE_USER, Harness.State);

            // Two characters is below the 3 that the message names; the check runs as soon as the
            // text is set, and it marks the user field's border.
            Type(panel, "InpUser", "ab");
            Assert.Equal("The user name needs 3 to 10 characters.", Get<Text>(panel, "TxtErrorMessage").text);
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "InpUser/ImgBorder").color);
            // A birthday on 1 January, 17 years back, makes the user 17 this year, and the
            // birthday border is marked invalid for it.
            Type(panel, "InpBirthdayYear", (DateTime.Today.Year - 17).ToString());
            Type(panel, "InpBirthdayMonth", "1");
            Type(panel, "InpBirthdayDay", "1");
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "InpBirthday/ImgBorder").color);

            // Valid values for every field clear the error message; the toggles set next stay on
            // through every later FillForm.
            FillForm(panel, "T" + tag, "new" + tag + "@example.ch", "1990");
            Assert.True(string.IsNullOrEmpty(Get<Text>(panel, "TxtErrorMessage").text));
            Get<Toggle>(panel, "TglButtonHandLeft").isOn = true;
            Get<Toggle>(panel, "TglBasel").isOn = true;
            // Everything is valid except the unticked terms, so proceeding only gives the general
            // feedback and marks the terms border.
            Click(Harness.Child(panel.transform, "BtnProceed"));
            Assert.Equal("Please fill in all fields correctly.", Get<Text>(panel, "TxtFeedback").text);
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "TglTerms/ImgBorder").color);

            Get<Toggle>(panel, "TglTerms").isOn = true;
            // The first pair reuses the taken user name with a new address, the second a new name
            // with the taken address; each must be refused without leaving the form or logging in.
            foreach (var (user, email) in new[] { ("T" + tag, "new" + tag + "@example.ch"), ("N" + tag, "taken" + tag + "@example.ch") })
            {
                FillForm(panel, user, email, "1990");
                Click(Harness.Child(panel.transform, "BtnProceed"));
                // The wait ends once feedback text is present; the half second after it gives any
                // state change time to happen before the state is checked.
                Harness.RunUntil(() => Get<Text>(panel, "TxtFeedback").text != string.Empty, 10, "the register answer");
                Harness.Run(0.5f);
                Assert.Equal("This user name or e-mail address is already taken.", Get<Text>(panel, "TxtFeedback").text);
                Assert.Equal(SUGGameStates.S_0_3_CREATE_USER, Harness.State);
                // The id stays -1, so the refusal logged no one in.
                Assert.Equal(-1, users.PlayerID);
            }

            // A password or e-mail changed after its confirmation makes the confirmation wrong again.
            FillForm(panel, "N" + tag, "new" + tag + "@example.ch", "1990");
            // Changed after FillForm had set both confirmations to the old values, so both
            // confirmation borders must turn invalid.
            Type(panel, "InpPassword", "other12");
            Type(panel, "InpEmail", "other" + tag + "@example.ch");
            Click(Harness.Child(panel.transform, "BtnProceed"));
            Assert.Equal("Please fill in all fields correctly.", Get<Text>(panel, "TxtFeedback").text);
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "InpPasswordConfirm/ImgBorder").color);
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "InpEmailConfirm/ImgBorder").color);
            // The half second shows that the refused form causes no state change later either.
            Harness.Run(0.5f);
            Assert.Equal(SUGGameStates.S_0_3_CREATE_USER, Harness.State);

            // Matching confirmations, with a name and an address that are both free, so
            // registering succeeds and the login leads to the main menu.
            FillForm(panel, "N" + tag, "new" + tag + "@example.ch", "1990");
            Click(Harness.Child(panel.transform, "BtnProceed"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
            Assert.True(users.PlayerID > 0);
            Assert.Equal("N" + tag, users.LoginData.Username);
            // The settings are saved to sug_data.json in the harness folder; Basel shows up as
            // tournament 1, and the left-hand toggle as isLeftHanded.
            var saved = JsonConvert.DeserializeObject<PersistentData>(File.ReadAllText(Path.Combine(dir, "sug_data.json")));
            Assert.Equal(new[] { 1 }, saved.PlayerSettings.subscribedToTournaments);
            Assert.True(saved.PlayerSettings.isLeftHanded);
        }

        [Fact]
        public void LoginMarksAWrongPasswordOffersAResetAndSavesTheLoginData()
        {
            PnlLogin panel = null;
            string dir = StartGame(null, root => panel = LoginPanel(root));
            string email = "login" + tag + "@example.ch";
            int id = Register("L" + tag, email);

            // The account exists, but "wrong12" is not its password, so the login must fail.
            Type(panel, "InpEmail", email);
            Type(panel, "InpPassword", "wrong12");
            Click(Harness.Child(panel.transform, "BtnLogin"));
            // The failed login shows the reset offer and marks the password border, and the game
            // stays on the login screen without a player.
            Harness.RunUntil(() => Harness.Child(panel.transform, "BtnResetPassword").activeSelf, 10, "the reset offer");
            Assert.True(Harness.Child(panel.transform, "PnlResetPassword").activeSelf);
            Assert.Equal(Constant.Colors.INVALID_FIELD, Get<Image>(panel, "InpPassword/ImgBorder").color);
            Assert.Equal(SUGGameStates.S_0_2_LOGIN, Harness.State);
            Assert.False(Harness.System<SUGUserManagementSystem>().IsLoggedIn);

            // Asking for the reset shows its message and hides the button, so the request can't be
            // sent twice from the same offer.
            Click(Harness.Child(panel.transform, "BtnResetPassword"));
            Harness.RunUntil(() => Harness.Child(panel.transform, "TxtResetMessage").activeSelf, 10, "the reset message");
            Assert.Equal("We have sent you an e-mail to reset your password.", Get<Text>(panel, "TxtResetMessage").text);
            Assert.False(Harness.Child(panel.transform, "BtnResetPassword").activeSelf);
            Invoke(panel, "onResetFailed", new HttpRequestException("502 Bad Gateway")); // a failed reset request: the user/password error term
            Assert.Equal("Unknown e-mail address or wrong password.", Get<Text>(panel, "TxtResetMessage").text);

            // The e-mail typed earlier is still in place, so only the password changes; the login
            // then reaches the main menu as the registered id.
            Type(panel, "InpPassword", PASSWORD);
            Click(Harness.Child(panel.transform, "BtnLogin"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
            Assert.Equal(id, Harness.System<SUGUserManagementSystem>().PlayerID);
            // The login data is written as JSON to LoginData.gbnga in the harness folder, with the
            // e-mail, password and username.
            var saved = JsonConvert.DeserializeObject<SUGLoginData>(File.ReadAllText(Path.Combine(dir, "LoginData.gbnga")));
            Assert.Equal((email, PASSWORD, "L" + tag), (saved.Email, saved.Password, saved.Username));
        }

        [Fact]
        public void SavedLoginDataLogsInOnTheNextStart()
        {
            // The first start only serves to save login data into dir; the login goes straight
            // through the user management system.
            string dir = StartGame(null, null);
            string email = "auto" + tag + "@example.ch";
            int id = Register("A" + tag, email);
            Harness.System<SUGUserManagementSystem>().Login(new SUGLoginData(email, PASSWORD));
            Harness.RunUntil(() => Harness.System<SUGUserManagementSystem>().PlayerID == id, 10, "the login");

            PnlLogin panel = null;
            // A second start in the same folder reads that data; without waiting for the login
            // screen, it logs in as the same id and still lands on the login screen with the
            // e-mail filled in.
            StartGame(dir, root => panel = LoginPanel(root), false);
            Harness.RunUntil(() => Harness.System<SUGUserManagementSystem>().PlayerID == id, 10, "the auto-login");
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN, 10, "the login screen");
            Assert.Equal(email, Get<InputField>(panel, "InpEmail").text);
            Click(Harness.Child(panel.transform, "BtnLogin"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
        }

        [Fact]
        public void FacebookCreatesAPrefilledUserFirstAndLogsInAsFacebookAccountNext()
        {
            // The Facebook login answers with this token and user id, and the graph answer
            // supplies the name and e-mail that prefill the form.
            FB.SetStandInLogin("token" + tag, "fb" + tag);
            FB.SetStandInGraphResult(new Dictionary<string, object> { { "first_name", "Fiona" }, { "last_name", "Book" }, { "email", "fb" + tag + "@example.ch" } });
            PnlLogin login = null;
            PnlCreateUser create = null;
            StartGame(null, root => { login = LoginPanel(root); create = CreateUserPanel(root); });
            var users = Harness.System<SUGUserManagementSystem>();

            Click(Harness.Child(login.transform, "BtnFacebookLogin"));
            // With no account for this Facebook id, the login leads to the create form with the
            // name, surname and e-mail filled in, and the name and password fields hidden.
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_3_CREATE_USER, 10, "create user");
            Assert.Equal(("Fiona", "Book"), (Get<InputField>(create, "InpName").text, Get<InputField>(create, "InpSurname").text));
            Assert.Equal("fb" + tag + "@example.ch", Get<InputField>(create, "InpEmailConfirm").text);
            Assert.False(Harness.Child(create.transform, "InpName").activeSelf);
            Assert.False(Harness.Child(create.transform, "InpPassword").activeSelf);
            // Only the fields Facebook can't supply are filled: user name, mobile number, birthday
            // and the terms.
            Type(create, "InpUser", "F" + tag);
            Type(create, "InpMobileNumber", "0791234567");
            FillBirthday(create, "1990");
            Get<Toggle>(create, "TglTerms").isOn = true;
            Click(Harness.Child(create.transform, "BtnProceed"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
            int id = users.PlayerID;
            Assert.True(id > 0);

            // A fresh folder, so no saved login data exists; the same Facebook login now finds the
            // account and goes straight to the main menu with the same id.
            StartGame(null, root => { login = LoginPanel(root); MenuTests.MainMenu(root); MenuTests.SettingsPanel(root); });
            Click(Harness.Child(login.transform, "BtnFacebookLogin"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
            Assert.Equal(id, Harness.System<SUGUserManagementSystem>().PlayerID);

            // The settings of a Facebook account, which has no saved e-mail login, show its hand and language.
            MenuTests.Click(MenuTests.UI<PnlMainMenu>(), "BtnSettings");
            var settings = MenuTests.UI<PnlSettings>();
            Assert.Equal(SUGGameStates.S_1_2_SETTINGS, Harness.State);
            // The e-mail is empty, and the right hand is on, since the form never switched to the
            // left.
            Assert.Equal("", Get<Text>(settings, "TxtEmailValue").text);
            Assert.True(Get<Toggle>(settings, "TglButtonHandRight").isOn);
        }

        [Fact]
        public void FacebookWithoutAnEmailAsksForItAndItsConfirmation()
        {
            FB.SetStandInLogin("token" + tag, "fb" + tag);
            FB.SetStandInGraphResult(new Dictionary<string, object> { { "first_name", "Fiona" }, { "last_name", "Book" } });
            PnlLogin login = null;
            PnlCreateUser create = null;
            StartGame(null, root => { login = LoginPanel(root); create = CreateUserPanel(root); });

            Click(Harness.Child(login.transform, "BtnFacebookLogin"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_3_CREATE_USER, 10, "create user");
            // Without an e-mail from Facebook, both e-mail fields stay visible, and the user fills
            // them in like the other fields.
            Assert.True(Harness.Child(create.transform, "InpEmail").activeSelf);
            Assert.True(Harness.Child(create.transform, "InpEmailConfirm").activeSelf);
            foreach (var (name, text) in new[] { ("InpUser", "E" + tag), ("InpEmail", "nomail" + tag + "@example.ch"), ("InpEmailConfirm", "nomail" + tag + "@example.ch"), ("InpMobileNumber", "0791234567") })
                Type(create, name, text);
            FillBirthday(create, "1990");
            Get<Toggle>(create, "TglTerms").isOn = true;
            Click(Harness.Child(create.transform, "BtnProceed"));
            Harness.RunUntil(() => Harness.State == SUGGameStates.S_1_0_MAIN_MENU, 10, "the main menu");
            Assert.True(Harness.System<SUGUserManagementSystem>().PlayerID > 0);
        }

        /// <summary>Starts the game as on a device with the language and intro done; waits for the login screen unless told not to.</summary>
        private static string StartGame(string dir, Action<Transform> addPanels, bool toLogin = true)
        {
            // The server is ensured before anything starts, since validation begins as soon as the
            // game does.
            Harness.EnsureServer();
            // With null the harness hands back a folder for this run; with the dir from an earlier
            // start, the saved files in it stay, which the auto-login test relies on.
            dir = Harness.Reset(dir);
            // Turns off the editor flag so the game takes its device paths.
            EngineStandIn.IsEditor = false;
            // Written before Start, so the game reads German as the language and the intro as
            // done, and the splash leads to the login.
            File.WriteAllText(Path.Combine(dir, "sug_data.json"), "{\"playerSettings\":{\"currentLanguage\":\"de\"},\"hasCompletedIntroTutorial\":true}");
            Harness.Start(addPanels);
            // Validation counts as done once the config's ct is above this bound; it has up to 15
            // seconds.
            Harness.RunUntil(() => Harness.System<SUGConfigReaderSystem>().Config.ct > 1500000000000L, 15, "validation");
            if (toLogin)
                Harness.RunUntil(() => Harness.State == SUGGameStates.S_0_2_LOGIN, 15, "the login screen");
            return dir;
        }

        /// <summary>Registers an account through the game's user management, as PnlCreateUser does; returns its id.</summary>
        private static int Register(string user, string email)
        {
            RegisterResponse answer = null;
            // The answer comes back through the callback on a later frame, so the frames run until
            // it arrives; the assert makes a collision fail here rather than later in the test.
            Harness.System<SUGUserManagementSystem>().Register(user, email, PASSWORD, "Anna", "Muster", "0791234567", "05.03.1990", "", "de", "test", r => answer = r);
            Harness.RunUntil(() => answer != null, 10, "register");
            Assert.Equal(Response.ACCOUNT_CREATED, answer.Response);
            return answer.Id;
        }

        /// <summary>
        /// Every text field is filled, with each confirmation equal to its original, and the
        /// birthday is the same 5 March that Register uses.
        /// </summary>
        private static void FillForm(PnlCreateUser panel, string user, string email, string year)
        {
            foreach (var (name, text) in new[] { ("InpUser", user), ("InpPassword", PASSWORD), ("InpPasswordConfirm", PASSWORD), ("InpName", "Anna"),
                ("InpSurname", "Muster"), ("InpEmail", email), ("InpEmailConfirm", email), ("InpMobileNumber", "0791234567") })
                Type(panel, name, text);
            FillBirthday(panel, year);
        }

        private static void FillBirthday(PnlCreateUser panel, string year)
        {
            Type(panel, "InpBirthdayDay", "5");
            Type(panel, "InpBirthdayMonth", "3");
            Type(panel, "InpBirthdayYear", year);
        }

        /// <summary>
        /// TxtResetMessage is listed twice, once for each component it carries.
        /// </summary>
        private static PnlLogin LoginPanel(Transform root) => Harness.Panel<PnlLogin>(root,
            ("BtnFacebookLogin", typeof(Button)), ("BtnLogin", typeof(Button)), ("BtnLogin/ImgBorder", typeof(Image)), ("BtnLogin/TxtLabel", typeof(Text)),
            ("BtnRegister", typeof(Button)), ("InpEmail", typeof(InputField)), ("InpEmail/ImgBorder", typeof(Image)), ("InpPassword", typeof(InputField)),
            ("InpPassword/ImgBorder", typeof(Image)), ("PnlResetPassword", null), ("BtnResetPassword", typeof(Button)), ("TxtResetMessage", typeof(Text)),
            ("TxtResetMessage", typeof(I2.Loc.Localize)));

        /// <summary>
        /// Every text field gets an ImgBorder image child, since the tests read that border's
        /// colour for INVALID_FIELD.
        /// </summary>
        private static PnlCreateUser CreateUserPanel(Transform root)
        {
            var children = new List<(string, Type)> { ("PnlScrollView", typeof(ScrollRect)), ("TxtFeedback", typeof(Text)), ("TxtErrorMessage", typeof(Text)),
                ("BtnProceed", typeof(Button)), ("BtnTerms", typeof(Button)), ("TglTerms", typeof(Toggle)), ("TglTerms/ImgBorder", typeof(Image)),
                ("InpBirthdayDay", typeof(InputField)), ("InpBirthdayMonth", typeof(InputField)), ("InpBirthdayYear", typeof(InputField)) };
            foreach (var name in new[] { "InpUser", "InpPassword", "InpPasswordConfirm", "InpName", "InpSurname", "InpEmail", "InpEmailConfirm", "InpMobileNumber", "InpBirthday" })
                children.AddRange(new[] { (name, typeof(InputField)), (name + "/ImgBorder", typeof(Image)) });
            // The hand and city toggles; the create test switches on left and Basel.
            foreach (var name in new[] { "TglButtonHandLeft", "TglButtonHandRight", "TglZurich", "TglGenf", "TglLugano", "TglBasel" })
                children.Add((name, typeof(Toggle)));
            return Harness.Panel<PnlCreateUser>(root, children.ToArray());
        }

        /// <summary>The fullscreen popup with the children it looks up (PopupTests and TournamentTests add it too).</summary>
        internal static PnlFullscreenPopup Popup(Transform root) => Harness.Panel<PnlFullscreenPopup>(root,
            ("BtnProceed", typeof(Button)), ("BtnProceed/TxtLabel", typeof(Text)), ("BtnOptional", typeof(Button)), ("BtnOptional/TxtLabel", typeof(Text)),
            ("TxtHeader", typeof(Text)), ("TxtBody", typeof(Text)), ("ImgIcon", typeof(Image)), ("ImgBackgroundElement", typeof(Image)));

        /// <summary>
        /// Looks the child up by its path under the panel, then takes the component of type T.
        /// </summary>
        private static T Get<T>(Component panel, string path) where T : Component => Harness.Child(panel.transform, path).GetComponent<T>();

        /// <summary>
        /// Sets the text directly; the panel's checks react to it, as the asserts right after each
        /// Type show.
        /// </summary>
        private static void Type(Component panel, string path, string text) => Get<InputField>(panel, path).text = text;

        /// <summary>
        /// Calls the click listeners directly; UnityEvent.Invoke does not look at the button's
        /// interactable flag.
        /// </summary>
        private static void Click(GameObject button) => button.GetComponent<Button>().onClick.Invoke();

        /// <summary>
        /// Finds a private instance method by name and calls it with one argument; if no method has
        /// that name, GetMethod returns null and the call throws.
        /// </summary>
        private static void Invoke(object system, string method, object argument) =>
            system.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(system, new[] { argument });
    }
}
