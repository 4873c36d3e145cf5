/*
 * Shows the player's stored settings as toggle groups and writes each change back into the shared
 * PersistentData.PlayerSettings object. Init finds the widgets, fills them from the stored data
 * and only then attaches listeners; Show re-reads hand, push and language but relies on the fields
 * Init set, so Init must run first. Every programmatic isOn write is wrapped in DISABLE_FIRING so
 * the handlers ignore it. City changes call persistentDataSys.Save at once. Hand, language and
 * push changes only edit the object in memory until something calls Save, such as the Save button
 * or the next city tap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Braravex.Core;
using Braravex.Core.UI;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using Braravex.SUG.Persistency;
using Braravex.SUG;
using Braravex.SUG.Networking;

namespace Braravex.SOLBEVAN {
    public class PnlSettings : UIPanel {

        /// <summary>
        /// Each value's underlying int (ZUERICH 0 to GENF 3) is what goes into
        /// subscribedToTournaments and also indexes btnsCity, so reordering the members changes
        /// both stored data and which toggle lights up.
        /// </summary>
        private enum City {
            ZUERICH,
            BASEL,
            LUGANO,
            GENF
        }

        private ScrollRect scrollRect;
        private SUGPersistentDataSystem persistentDataSys;
        private PersistentData persistentData;

        private Toggle tglButtonCityZuerich;
        private Toggle tglButtonCityBasel;
        private Toggle tglButtonCityLugano;
        private Toggle tglButtonCityGenf;
        private List<Toggle> btnsCity;

        /// <summary>
        /// Working copy of the stored city ints; tapping a city adds or removes an entry and the
        /// whole list is written back as a new array.
        /// </summary>
        private List<int> curSelectedCities;

        private Toggle tglButtonHandLeft;
        private Toggle tglButtonHandRight;
        private List<Toggle> btnsHand;

        /// <summary>
        /// Mirrors PlayerSettings.isLeftHanded; the hand handlers set it before UpdateHandSetting
        /// copies it into the settings.
        /// </summary>
        private bool isLeftHanded;
        private Toggle curButtonHand;

        private Toggle tglButtonLanguageDe;
        private Toggle tglButtonLanguageFr;
        private Toggle tglButtonLanguageIt;

        private List<Toggle> btnsLanguage;

        /// <summary>
        /// Stays null if the stored language code is none of "de", "fr" or "it", and
        /// ToggleButtonGroupOnlyOne then switches every language toggle off.
        /// </summary>
        private Toggle curButtonLanguage;
        private string curLanguageCode;

        private Toggle tglButtonPushMsg;
        private bool allowsPushMessages;

        /// <summary>
        /// Raised while code sets isOn so the onValueChanged handlers return early; every setter
        /// clears it back to false unconditionally, so one guarded block must not call another.
        /// </summary>
        private bool DISABLE_FIRING = false;

        public PnlSettings()
            : base() {
        }

        public override void Init() {
            base.Init();

            scrollRect = FindComponent<ScrollRect>(null);

            persistentDataSys = Main.GetSystem<SUGPersistentDataSystem>();
            persistentData = persistentDataSys.GetData();

            Text txtName = FindComponent<Text>("TxtNameValue");
            Text txtRealName = FindComponent<Text>("TxtRealNameValue");
            Text txtEmail = FindComponent<Text>("TxtEmailValue");
            Text txtTel = FindComponent<Text>("TxtTelValue");
            Text txtBirthday = FindComponent<Text>("TxtBirthdayValue");

            tglButtonCityZuerich = FindComponent<Toggle>("TglButtonCityZuerich");
            tglButtonCityBasel = FindComponent<Toggle>("TglButtonCityBasel");
            tglButtonCityLugano = FindComponent<Toggle>("TglButtonCityLugano");
            tglButtonCityGenf = FindComponent<Toggle>("TglButtonCityGenf");
            btnsCity = new List<Toggle> () {
                tglButtonCityZuerich, tglButtonCityBasel, tglButtonCityLugano, tglButtonCityGenf
            };

            tglButtonHandLeft = FindComponent<Toggle>("TglButtonHandLeft");
            tglButtonHandRight = FindComponent<Toggle>("TglButtonHandRight");
            btnsHand = new List<Toggle> () {
                tglButtonHandLeft, tglButtonHandRight
            };

            tglButtonLanguageDe = FindComponent<Toggle>("TglButtonLanguageDe");
            tglButtonLanguageFr = FindComponent<Toggle>("TglButtonLanguageFr");
            tglButtonLanguageIt = FindComponent<Toggle>("TglButtonLanguageIt");
            btnsLanguage = new List<Toggle> () {
                tglButtonLanguageDe, tglButtonLanguageFr, tglButtonLanguageIt
            };

            tglButtonPushMsg = FindComponent<Toggle>("TglButtonPushMsg");

            Button btnSave = FindComponent<Button>("BtnSave");
            Button btnBack = FindComponent<Button>("BtnBack");

            curSelectedCities = new List<int>();
            // Copies the stored array element by element into a list so it can grow and shrink;
            // for example a stored [0, 2] turns on the Zuerich and Lugano toggles below.
            for (int i = 0; i < persistentData.PlayerSettings.subscribedToTournaments.Length; i++) {
                curSelectedCities.Add(persistentData.PlayerSettings.subscribedToTournaments[i]);
            }
            ToggleButtonGroupMultipleChoice(btnsCity, curSelectedCities);

            isLeftHanded = persistentData.PlayerSettings.isLeftHanded;
            tglButtonHandLeft.isOn = isLeftHanded;
            tglButtonHandRight.isOn = !isLeftHanded;
            // The hand toggles are set here before any listener is attached at the end of Init, so
            // these writes reach no handler.
            if (isLeftHanded) curButtonHand = tglButtonHandLeft; else curButtonHand = tglButtonHandRight;

            // Any code other than the three handled ones leaves curButtonLanguage as it was, which
            // on the first Init is null.
            curLanguageCode = persistentData.PlayerSettings.currentLanguage;
            if (curLanguageCode == "de") {
                curButtonLanguage = tglButtonLanguageDe;
            } else if (curLanguageCode == "fr") {
                curButtonLanguage = tglButtonLanguageFr;
            } else if (curLanguageCode == "it") {
                curButtonLanguage = tglButtonLanguageIt;
            }

            ToggleButtonGroupOnlyOne(btnsLanguage, curButtonLanguage);

            // Listeners go on only after every toggle has its starting state.
            tglButtonCityZuerich.onValueChanged.AddListener(HandleOnTglButtonCityZuerich);
            tglButtonCityBasel.onValueChanged.AddListener(HandleOnTglButtonCityBasel);
            tglButtonCityLugano.onValueChanged.AddListener(HandleOnTglButtonCityLugano);
            tglButtonCityGenf.onValueChanged.AddListener(HandleOnTglButtonCityGenf);

            tglButtonHandLeft.onValueChanged.AddListener(HandleOnTglButtonHandLeft);
            tglButtonHandRight.onValueChanged.AddListener(HandleOnTglButtonHandRight);

            tglButtonLanguageDe.onValueChanged.AddListener(HandleOnTglButtonLanguageDe);
            tglButtonLanguageFr.onValueChanged.AddListener(HandleOnTglButtonLanguageFr);
            tglButtonLanguageIt.onValueChanged.AddListener(HandleOnTglButtonLanguageIt);

            tglButtonPushMsg.onValueChanged.AddListener(HandleOnTglButtonPushMsg);

            btnSave.onClick.AddListener(HandleOnSave);
            btnBack.onClick.AddListener(HandleOnBack);
        }

        public override void Show() {
            base.Show();

            // A normalized position of 1 is the top of the scroll area, so each Show starts at the
            // top.
            scrollRect.verticalNormalizedPosition = 1f;

            Text txtEmail = FindComponent<Text>("TxtEmailValue");
            // An account that only ever signed in through Facebook has no saved login data.
            SUGLoginData loginData = Main.GetSystem<SUGUserManagementSystem>().LoginData;
            txtEmail.text = loginData != null ? loginData.Username : string.Empty;

            // The hand, push and language states are re-read on each Show, but the city toggles are
            // set only in Init.
            isLeftHanded = persistentData.PlayerSettings.isLeftHanded;
            tglButtonHandLeft.isOn = isLeftHanded;
            tglButtonHandRight.isOn = !isLeftHanded;
            if (isLeftHanded) curButtonHand = tglButtonHandLeft; else curButtonHand = tglButtonHandRight;
            // UpdatePushMsgSetting writes this same value back into the settings and sets the
            // toggle under the firing guard.
            allowsPushMessages = persistentData.PlayerSettings.allowsPushMessages;
            UpdatePushMsgSetting();

            curLanguageCode = persistentData.PlayerSettings.currentLanguage;
            if (curLanguageCode == "de") {
                curButtonLanguage = tglButtonLanguageDe;
            } else if (curLanguageCode == "fr") {
                curButtonLanguage = tglButtonLanguageFr;
            } else if (curLanguageCode == "it") {
                curButtonLanguage = tglButtonLanguageIt;
            }

            ToggleButtonGroupOnlyOne(btnsLanguage, curButtonLanguage);
        }

        public override void Hide() {
            base.Hide();
        }

        public override void UpdateView() {
            base.UpdateView();
        }

        /// <summary>
        /// Maps the chosen toggle back to its two-letter code, stores it, switches the live
        /// language through LocalizationKey at once and re-syncs the group; the stored code is only
        /// saved by a later Save call.
        /// </summary>
        private void UpdateLanguageSetting() {
            if (curButtonLanguage == tglButtonLanguageDe) {
                curLanguageCode = "de";
            } else if(curButtonLanguage == tglButtonLanguageFr) {
                curLanguageCode = "fr";
            } else if(curButtonLanguage == tglButtonLanguageIt) {
                curLanguageCode = "it";
            }
            persistentData.PlayerSettings.currentLanguage = curLanguageCode;
            LocalizationKey.SetLanguage(curLanguageCode);
            ToggleButtonGroupOnlyOne(btnsLanguage, curButtonLanguage);
        }

        /// <summary>
        /// The group sync puts the chosen toggle back on even if the tap had switched it off, so
        /// the hand group always keeps exactly one toggle on.
        /// </summary>
        private void UpdateHandSetting() {
            persistentData.PlayerSettings.isLeftHanded = isLeftHanded;
            ToggleButtonGroupOnlyOne(btnsHand, curButtonHand);
        }

        private void UpdatePushMsgSetting() {
            persistentData.PlayerSettings.allowsPushMessages = allowsPushMessages;
            DISABLE_FIRING = true;
            tglButtonPushMsg.isOn = allowsPushMessages;
            DISABLE_FIRING = false;
        }

        /// <summary>
        /// Turns the enum into the int that is stored, e.g. City.BASEL becomes 1.
        /// </summary>
        private void UpdateActiveCities(City cityToToggle) {
            UpdateActiveCities((int)cityToToggle);
        }

        /// <summary>
        /// Flips membership and ignores the toggle's new state. Example: with [0, 2] stored,
        /// tapping Basel adds 1, saves [0, 2, 1], and toggles 0 to 2 end up on. Stored order
        /// follows tap order.
        /// </summary>
        private void UpdateActiveCities(int cityToToggleAsInt) {
            if (curSelectedCities.Contains(cityToToggleAsInt)) {
                curSelectedCities.Remove(cityToToggleAsInt);
            } else {
                curSelectedCities.Add(cityToToggleAsInt);
            }

            persistentData.PlayerSettings.subscribedToTournaments = curSelectedCities.ToArray();
            // Saves the whole data object, so any pending hand, language or push edits are written
            // here too.
            persistentDataSys.Save();

            ToggleButtonGroupMultipleChoice(btnsCity, curSelectedCities);
        }

        /// <summary>
        /// Sets only the given toggle on and the others off. A null target leaves them all off.
        /// </summary>
        private void ToggleButtonGroupOnlyOne(List<Toggle> toggleGroup, Toggle currentlyActiveToggle) {
            DISABLE_FIRING = true;
            for (int i = 0; i < toggleGroup.Count; i++) {
                Toggle curToggle = toggleGroup [i];
                if (curToggle == currentlyActiveToggle) {
                    curToggle.isOn = true;
                } else {
                    curToggle.isOn = false;
                }
            }
            DISABLE_FIRING = false;
        }

        /// <summary>
        /// The list index is the City value, the numbering PnlCreateUser registers with (Zuerich 0
        /// to Genf 3). The list order must match the City enum order.
        /// </summary>
        private void ToggleButtonGroupMultipleChoice(List<Toggle> toggleGroup, List<int> activeIndices) {
            DISABLE_FIRING = true;

            for (int i = 0; i < toggleGroup.Count; i++) {
                Toggle curToggle = toggleGroup[i];
                // Null entries are skipped, so a toggle missing from the layout does not stop the
                // others from being set.
                if (curToggle == null) continue;
                if (activeIndices.Contains(i)) {
                    curToggle.isOn = true;
                } else {
                    curToggle.isOn = false;
                }
            }

            DISABLE_FIRING = false;
        }

        private void HandleOnTglButtonCityZuerich(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            UpdateActiveCities(City.ZUERICH);
        }

        private void HandleOnTglButtonCityBasel(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            UpdateActiveCities(City.BASEL);
        }

        private void HandleOnTglButtonCityLugano(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            UpdateActiveCities(City.LUGANO);
        }

        private void HandleOnTglButtonCityGenf(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            UpdateActiveCities(City.GENF);
        }

        /// <summary>
        /// The onOff value is ignored: tapping Left always selects left-handed, whether the tap
        /// switched that toggle on or off.
        /// </summary>
        private void HandleOnTglButtonHandLeft(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            isLeftHanded = true;
            curButtonHand = tglButtonHandLeft;
            UpdateHandSetting();
        }

        private void HandleOnTglButtonHandRight(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            isLeftHanded = false;
            curButtonHand = tglButtonHandRight;
            UpdateHandSetting();
        }

        private void HandleOnTglButtonLanguageDe(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            curButtonLanguage = tglButtonLanguageDe;
            UpdateLanguageSetting();

            // UpdateLanguageSetting has already synced the group with this same toggle.
            ToggleButtonGroupOnlyOne(btnsLanguage, tglButtonLanguageDe);
        }

        private void HandleOnTglButtonLanguageFr(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            curButtonLanguage = tglButtonLanguageFr;
            UpdateLanguageSetting();

            ToggleButtonGroupOnlyOne(btnsLanguage, tglButtonLanguageFr);
        }

        private void HandleOnTglButtonLanguageIt(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            curButtonLanguage = tglButtonLanguageIt;
            UpdateLanguageSetting();

            ToggleButtonGroupOnlyOne(btnsLanguage, tglButtonLanguageIt);
        }

        private void HandleOnTglButtonPushMsg(bool onOff) {
            if (DISABLE_FIRING) {
                return;
            }

            // Writes straight into the settings without updating allowsPushMessages; the next Show
            // re-reads the value from the settings anyway.
            persistentData.PlayerSettings.allowsPushMessages = onOff;
        }

        /// <summary>
        /// Persists all pending edits, then asks the game state system to go back.
        /// </summary>
        private void HandleOnSave() {
            persistentDataSys.Save();
            Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK);
        }

        /// <summary>
        /// Leaves without saving, but edits already made stay in PlayerSettings in memory, so a
        /// later Save call would still persist them.
        /// </summary>
        private void HandleOnBack() {
            Main.GetSystem<GameStateSystem>().Fire(GameStateSystem.ON_BACK);
        }
    }
}
