/*
 * Describes the notices the interface can show, as plain data objects with a priority and an event
 * type. InfoData holds those two values. BaseInfoFullscreenPopupData adds literal header and body
 * text, up to two localized button labels and icon and swoosh sprite names, and
 * InfoFullscreenPopupData overrides Header and Body to use localization keys instead.
 * InfoTopCompactData and InfoTopExtendedData carry body text and, in the extended form, a button
 * label, icon and overlay flag. InfoFullscreenPopupType and InfoTopDataType keep ready-made shared
 * instances, and because every field is readonly these cannot be reassigned once built.
 */
using Braravex.Unity.Engine.Localization;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
    /// <summary>
    /// Button presence follows nullness: a null label key means no button, an empty label and a
    /// false HasBtn flag.
    /// </summary>
    public class BaseInfoFullscreenPopupData : InfoData
    {
        #region Fields

        private readonly string header;
        private readonly string body;
        private readonly LocalizationKey keyButton1Label;
        private readonly LocalizationKey keyButton2Label;
        private readonly string spriteName;
        private readonly string swooshSpriteName;

        #endregion
        #region Lifecycle

        /// <summary>
        /// Chains with a null first label, so the popup has no buttons.
        /// </summary>
        public BaseInfoFullscreenPopupData(int priority, EventType eventType, string header, string body, string spriteName, string swooshSpriteName) 
            : this(priority, eventType, header, body, null, spriteName, swooshSpriteName)
        {
        }

        /// <summary>
        /// Leaves the second label null, giving at most one button.
        /// </summary>
        public
        BaseInfoFullscreenPopupData(int priority, EventType eventType, string header, string body, LocalizationKey button1Label, string spriteName, string swooshSpriteName)
            : base(priority, eventType)
        {
            this.header = header;
            this.body = body;
            keyButton1Label = button1Label;
            this.spriteName = spriteName;
            this.swooshSpriteName = swooshSpriteName;
        }

        /// <summary>
        /// The only overload that sets both labels; when both are non-null, HasBtn1 and HasBtn2 are
        /// true.
        /// </summary>
        public
        BaseInfoFullscreenPopupData(int priority, EventType eventType, string header, string body, string spriteName, string swooshSpriteName, LocalizationKey button1Label, LocalizationKey button2Label)
            : base(priority, eventType)
        {
            this.header = header;
            this.body = body;
            keyButton1Label = button1Label;
            keyButton2Label = button2Label;
            this.spriteName = spriteName;
            this.swooshSpriteName = swooshSpriteName;
        }

        #endregion
        
        /// <summary>
        /// Virtual so a subclass can supply the text another way; InfoFullscreenPopupData overrides
        /// it with a translation.
        /// </summary>
        public virtual string Header { get { return header; } }

        public virtual  string Body { get { return body; } }

        public string Btn1Label { get { return keyButton1Label == null ? string.Empty : keyButton1Label.GetTranslation(); } }

        public string Btn2Label { get { return keyButton2Label == null ? string.Empty : keyButton2Label.GetTranslation(); } }

        /// <summary>
        /// Appends the name to a fixed folder, e.g. "T_Icon_Internet" gives
        /// "Images/Sprites/UI/Icons/T_Icon_Internet".
        /// </summary>
        public string SpritePath { get { return "Images/Sprites/UI/Icons/" + spriteName; } }

        /// <summary>
        /// String concatenation treats null as empty, so a null swoosh name yields just
        /// "Images/Sprites/UI/Swooshes/".
        /// </summary>
        public string SwooshSpritePath { get { return "Images/Sprites/UI/Swooshes/" + swooshSpriteName; } }

        public bool HasBtn1 { get { return keyButton1Label != null; } }

        public bool HasBtn2 { get { return keyButton2Label != null; } }
    }

    /// <summary>
    /// Base for every notice: priority and event type are fixed at construction and exposed
    /// read-only.
    /// </summary>
    public class InfoData
    {
        #region Fields

        private readonly int priority;
        private readonly EventType eventType;

        #endregion
        #region Lifecycle

        public InfoData(int priority, EventType eventType)
        {
            this.priority = priority;
            this.eventType = eventType;
        }

        #endregion

        public int Priority { get { return priority; } }

        public EventType Type { get { return eventType; } }
    }

    public class InfoFullscreenPopupData : BaseInfoFullscreenPopupData
    {
        #region Fields

        /// <summary>
        /// Header and body text come from these keys; the base class receives null for its literal
        /// strings, so its header and body fields go unused in this type.
        /// </summary>
        private readonly LocalizationKey keyHeader;
        private readonly LocalizationKey keyBody;

        #endregion
        #region Lifecycle

        /// <summary>
        /// Six arguments and no button label: used by OUTDATED_VERSION, SERVER_DOWN, NO_INTERNET
        /// and NO_GPS, which end up with no buttons.
        /// </summary>
        public InfoFullscreenPopupData(int priority, EventType eventType, LocalizationKey header, LocalizationKey body, string spriteName, string swooshSpriteName)
            : this(priority, eventType, header, body, null, spriteName, swooshSpriteName)
        {
        }

        /// <summary>
        /// Seven arguments with one label, e.g. SERVER_NOT_REACHABLE with an OK button.
        /// </summary>
        public
        InfoFullscreenPopupData(int priority, EventType eventType, LocalizationKey header, LocalizationKey body, LocalizationKey buttonLabel, string spriteName, string swooshSpriteName)
            : base(priority, eventType, null, null, buttonLabel, spriteName, swooshSpriteName)
        {
            this.keyHeader = header;
            this.keyBody = body;
        }

        /// <summary>
        /// Eight arguments with two labels, as RETRY_SWING uses for its back and reset-ball
        /// buttons.
        /// </summary>
        public
        InfoFullscreenPopupData(int priority, EventType eventType, LocalizationKey header, LocalizationKey body, string spriteName, string swooshSpriteName, LocalizationKey button1Label, LocalizationKey button2Label)
            : base(priority, eventType, null, null, spriteName, swooshSpriteName, button1Label, button2Label)
        {
            keyHeader = header;
            keyBody = body;
        }

        #endregion

        #region InfoFullscreenPopupData implementation

        /// <summary>
        /// Translated on each read, not stored.
        /// </summary>
        public override string Header { get { return keyHeader.GetTranslation(); } }

        public override string Body { get { return keyBody.GetTranslation(); } }

        #endregion        
    }

    /// <summary>
    /// Shared popup instances; priorities in this list range from 1000 to 6000, and event types are
    /// INFO, WARNING or SUCCESS.
    /// </summary>
    public class InfoFullscreenPopupType
    {
        public static readonly InfoFullscreenPopupData SERVER_NOT_REACHABLE = new InfoFullscreenPopupData(6000, EventType.INFO, SOLBEVANLoc._POPUP_CONNECTION_ERROR_HEADER, SOLBEVANLoc._POPUP_CONNECTION_ERROR_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_Internet", null);
        public static readonly InfoFullscreenPopupData OUTDATED_VERSION = new InfoFullscreenPopupData(6000, EventType.INFO, SOLBEVANLoc._POPUP_OUTDATED_VERSION_HEADER, SOLBEVANLoc._POPUP_OUTDATED_VERSION_BODY, "T_Icon_OutdatedVersion", null);
        public static readonly InfoFullscreenPopupData SERVER_DOWN = new InfoFullscreenPopupData(5000, EventType.WARNING, SOLBEVANLoc._POPUP_SERVER_DOWN_HEADER, SOLBEVANLoc._POPUP_SERVER_DOWN_BODY, "T_Icon_Internet", null);
        public static readonly InfoFullscreenPopupData NO_INTERNET = new InfoFullscreenPopupData(4000, EventType.WARNING, SOLBEVANLoc._POPUP_NO_NETWORK_HEADER, SOLBEVANLoc._POPUP_NO_NETWORK_BODY, "T_Icon_Internet", null);
        public static readonly InfoFullscreenPopupData NO_GPS = new InfoFullscreenPopupData(3000, EventType.WARNING, SOLBEVANLoc._POPUP_NO_GPS_HEADER, SOLBEVANLoc._POPUP_NO_GPS_BODY, "T_Icon_GPSSignal", null);
        /// <summary>
        /// Same texts, icon and priority as NO_GPS, but with an OK button.
        /// </summary>
        public static readonly InfoFullscreenPopupData NO_GPS_DR_GATE = new InfoFullscreenPopupData(3000, EventType.WARNING, SOLBEVANLoc._POPUP_NO_GPS_HEADER, SOLBEVANLoc._POPUP_NO_GPS_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_GPSSignal", null);

        /// <summary>
        /// These six share priority 1000, an OK button and the "Swoosh_Seite_34" swoosh, and differ
        /// in texts, icon and event type.
        /// </summary>
        public static readonly InfoFullscreenPopupData TOURNAMENT_TIME_OUT = new InfoFullscreenPopupData(1000, EventType.INFO, SOLBEVANLoc._4_0_6_TITLE, SOLBEVANLoc._4_0_6_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_TimeOut", "Swoosh_Seite_34");
        public static readonly InfoFullscreenPopupData SWINGS_CONSUMED = new InfoFullscreenPopupData(1000, EventType.INFO, SOLBEVANLoc._4_0_5_TITLE, SOLBEVANLoc._4_0_5_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_SwingsConsumed", "Swoosh_Seite_34");
        public static readonly InfoFullscreenPopupData BALL_OUT_OF_PLAYZONE = new InfoFullscreenPopupData(1000, EventType.INFO, SOLBEVANLoc._4_0_8_TITLE, SOLBEVANLoc._4_0_8_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_Sperrzone", "Swoosh_Seite_34");
        public static readonly InfoFullscreenPopupData CLUB_COLLECTED = new InfoFullscreenPopupData(1000, EventType.SUCCESS, SOLBEVANLoc._4_0_9_1_TITLE, SOLBEVANLoc._4_0_9_1_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_Club", "Swoosh_Seite_34");
        public static readonly InfoFullscreenPopupData SMART_SPOTTED = new InfoFullscreenPopupData(1000, EventType.SUCCESS, SOLBEVANLoc._4_0_9_2_TITLE, SOLBEVANLoc._4_0_9_2_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_Smart", "Swoosh_Seite_34");
        public static readonly InfoFullscreenPopupData HOLE_IN_ONE = new InfoFullscreenPopupData(1000, EventType.SUCCESS, SOLBEVANLoc._4_0_11_TITLE, SOLBEVANLoc._4_0_11_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_HoleInOne", "Swoosh_Seite_34");

        public static readonly InfoFullscreenPopupData SAFETY_FIRST = new InfoFullscreenPopupData(2000, EventType.INFO, SOLBEVANLoc._4_0_1_TITLE, SOLBEVANLoc._4_0_1_BODY, SOLBEVANLoc._BTN_OK, "T_Icon_SafetyWarning", "Swoosh_Seite_07");
        /// <summary>
        /// The only preset with two buttons; the back label becomes button 1 and the reset-ball
        /// label button 2.
        /// </summary>
        public static readonly InfoFullscreenPopupData RETRY_SWING = new InfoFullscreenPopupData(2000, EventType.INFO, SOLBEVANLoc._4_0_4_TITLE, SOLBEVANLoc._4_0_4_BODY, "T_Icon_BallVerloren", "Swoosh_Seite_34", SOLBEVANLoc._BTN_BACK, SOLBEVANLoc._BTN_RESET_BALL);
        public static readonly InfoFullscreenPopupData CANNOT_SELECT_FINAL_HOLE = new InfoFullscreenPopupData(2000, EventType.INFO, SOLBEVANLoc._4_0_13_TITLE, SOLBEVANLoc._4_0_13_BODY, SOLBEVANLoc._BTN_OK, "Zielloch_900x900", "Swoosh_Seite_07");
    }

    /// <summary>
    /// Minimal notice carrying only a body key besides priority and type.
    /// </summary>
    public class InfoTopCompactData : InfoData
    {
        #region Fields

        private readonly LocalizationKey bodyKey;

        #endregion
        #region Lifecycle

        public InfoTopCompactData(int priority, EventType eventType, LocalizationKey bodyKey)
            : base(priority, eventType)
        {
            this.bodyKey = bodyKey;
        }

        #endregion

        public string Body { get { return bodyKey.GetTranslation(); } }

        public override string ToString()
        {
            // Reads Body, so building this string triggers a translation lookup.
            return string.Format("[InfoTopCompactData: Body={0}, Priority={1}]", Body, Priority);
        }
    }

    /// <summary>
    /// Shared compact notices, all at priority 1000; only COMPACT_CHOOSE_STARTING_LOCATION uses
    /// SUCCESS, and the rest use INFO.
    /// </summary>
    public class InfoTopDataType
    {
        public static readonly InfoTopCompactData COMPACT_COLLECT_POWERUPS = new InfoTopCompactData(1000, EventType.INFO, SOLBEVANLoc._4_0_BODY_COLLECT_POWERUPS);
        public static readonly InfoTopCompactData COMPACT_CHOOSE_TARGET_HOLE = new InfoTopCompactData(1000, EventType.INFO, SOLBEVANLoc._4_0_BODY_CH_TG);
        public static readonly InfoTopCompactData COMPACT_CHOOSE_STARTING_LOCATION = new InfoTopCompactData(1000, EventType.SUCCESS, SOLBEVANLoc._4_0_BODY_START);
        public static readonly InfoTopCompactData COMPACT_GO_TO_BALL = new InfoTopCompactData(1000, EventType.INFO, SOLBEVANLoc._4_0_3_BODY);
    }
    
    /// <summary>
    /// Body comes either from a literal string or from a localization key, depending on which
    /// constructor built the instance.
    /// </summary>
    public class InfoTopExtendedData : InfoData
    {
        #region Fields

        private readonly LocalizationKey bodyKey;
        private readonly string bodyText;
        private readonly LocalizationKey btnLabelKey;
        private readonly string spriteName;
        private readonly bool hasOverlay;

        #endregion
        #region Lifecycle

        /// <summary>
        /// Literal-text form: bodyKey stays null, so Body returns bodyText.
        /// </summary>
        public
        InfoTopExtendedData(int priority, EventType eventType, string bodyText, LocalizationKey btnLabelKey, string spriteName, bool hasOverlay)
            : base(priority, eventType)
        {
            this.bodyText = bodyText;
            this.btnLabelKey = btnLabelKey;
            this.spriteName = spriteName;
            this.hasOverlay = hasOverlay;
        }

        /// <summary>
        /// Key form: bodyText stays null, and Body translates bodyKey.
        /// </summary>
        public InfoTopExtendedData(int priority, EventType eventType, LocalizationKey bodyKey, LocalizationKey btnLabelKey, string spriteName, bool hasOverlay)
            : base(priority, eventType)
        {
            this.bodyKey = bodyKey;
            this.btnLabelKey = btnLabelKey;
            this.spriteName = spriteName;
            this.hasOverlay = hasOverlay;
        }

        #endregion

        /// <summary>
        /// A non-null key takes precedence over the literal text.
        /// </summary>
        public string Body { get { return bodyKey != null ? bodyKey.GetTranslation() : bodyText; } }

        public string BtnLabel { get { return btnLabelKey.GetTranslation(); } }

        /// <summary>
        /// Built like the popup icon path, under "Images/Sprites/UI/Icons/".
        /// </summary>
        public string SpritePath { get { return "Images/Sprites/UI/Icons/" + spriteName; } }

        public bool HasOverlay { get { return hasOverlay; } }
    }
}
