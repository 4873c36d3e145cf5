/*
 * Holds a fixed table of localization keys as static readonly fields on one static class, and has
 * no methods or mutable state. Each field is set by an explicit cast from a string literal to
 * LocalizationKey, a type from the imported namespace. Each string is the prefix
 * "GENERATED_Exportable/" followed by the field name without its leading underscore, except for
 * the two connection-error popup keys. No initializer reads another field, so declaration order
 * does not matter and callers need no setup call before reading a key.
 */
using Braravex.Unity.Engine.Localization;
namespace Braravex.SOLBEVAN
{
	/// <summary>
	/// This class contains all the keys that can be used at runtime for localization.
	/// </summary>
	public static class SOLBEVANLoc
	{
		/// <summary>
		/// Every field name starts with an underscore because many key names below begin with a
		/// digit, such as 0_0_BTN_1_DE, and a C# identifier cannot start with a digit. The
		/// underscore is on every field, including ones like this one that start with a letter. The
		/// fields are static readonly rather than const because const only allows built-in types
		/// such as string or int, not a LocalizationKey. The explicit cast compiles only because
		/// LocalizationKey defines a conversion from string. Each value is set once during type
		/// initialization and cannot be reassigned afterwards.
		/// </summary>
		public static readonly LocalizationKey _APP_TITLE = (LocalizationKey)"GENERATED_Exportable/APP_TITLE";
		/// <summary>
		/// These four keys end in PUTTER, WEDGE, IRON and DRIVER. The 2_3_HOLENAME keys further
		/// down use the same four endings but are separate fields with separate strings, so one
		/// group cannot stand in for the other.
		/// </summary>
		public static readonly LocalizationKey _CLUB_NAME_PUTTER = (LocalizationKey)"GENERATED_Exportable/CLUB_NAME_PUTTER";
		public static readonly LocalizationKey _CLUB_NAME_WEDGE = (LocalizationKey)"GENERATED_Exportable/CLUB_NAME_WEDGE";
		public static readonly LocalizationKey _CLUB_NAME_IRON = (LocalizationKey)"GENERATED_Exportable/CLUB_NAME_IRON";
		public static readonly LocalizationKey _CLUB_NAME_DRIVER = (LocalizationKey)"GENERATED_Exportable/CLUB_NAME_DRIVER";
		/// <summary>
		/// These three keys differ only in their DE, FR and IT endings. RDBTN_DE, RDBTN_FR and
		/// RDBTN_IT further down use the same endings but are different keys with different
		/// strings.
		/// </summary>
		public static readonly LocalizationKey _0_0_BTN_1_DE = (LocalizationKey)"GENERATED_Exportable/0_0_BTN_1_DE";
		public static readonly LocalizationKey _0_0_BTN_1_FR = (LocalizationKey)"GENERATED_Exportable/0_0_BTN_1_FR";
		public static readonly LocalizationKey _0_0_BTN_1_IT = (LocalizationKey)"GENERATED_Exportable/0_0_BTN_1_IT";
		/// <summary>
		/// Three numbered BODY keys, with a separate FOOTER key for the third only. Each one has
		/// its own string, so the footer is not looked up by appending to 0_1_3_BODY.
		/// </summary>
		public static readonly LocalizationKey _0_1_1_BODY = (LocalizationKey)"GENERATED_Exportable/0_1_1_BODY";
		public static readonly LocalizationKey _0_1_2_BODY = (LocalizationKey)"GENERATED_Exportable/0_1_2_BODY";
		public static readonly LocalizationKey _0_1_3_BODY = (LocalizationKey)"GENERATED_Exportable/0_1_3_BODY";
		public static readonly LocalizationKey _0_1_3_BODY_FOOTER = (LocalizationKey)"GENERATED_Exportable/0_1_3_BODY_FOOTER";
		public static readonly LocalizationKey _0_1_BTN_START = (LocalizationKey)"GENERATED_Exportable/0_1_BTN_START";
		/// <summary>
		/// The 0_2 keys run from here to 0_2_BODY_NEWUSER_1. 0_BTN_REGISTER, after them, carries a
		/// shorter 0_ prefix and is its own key.
		/// </summary>
		public static readonly LocalizationKey _0_2_TITLE = (LocalizationKey)"GENERATED_Exportable/0_2_TITLE";
		public static readonly LocalizationKey _0_2_BODY = (LocalizationKey)"GENERATED_Exportable/0_2_BODY";
		public static readonly LocalizationKey _0_2_BTN_FBL = (LocalizationKey)"GENERATED_Exportable/0_2_BTN_FBL";
		public static readonly LocalizationKey _0_2_BTN_LOGIN = (LocalizationKey)"GENERATED_Exportable/0_2_BTN_LOGIN";
		public static readonly LocalizationKey _0_2_BODY_DIV = (LocalizationKey)"GENERATED_Exportable/0_2_BODY_DIV";
		/// <summary>
		/// 0_2_FRM_USERNAME and 0_2_FRM_PW are separate keys from the unprefixed FRM_NAME and
		/// FRM_PASSWORD below. Swapping one for the other still compiles but resolves a different
		/// string.
		/// </summary>
		public static readonly LocalizationKey _0_2_FRM_USERNAME = (LocalizationKey)"GENERATED_Exportable/0_2_FRM_USERNAME";
		public static readonly LocalizationKey _0_2_FRM_PW = (LocalizationKey)"GENERATED_Exportable/0_2_FRM_PW";
		/// <summary>
		/// 0_2_ERROR_USERPW is a single combined key. ERROR_USER and ERROR_PASSWORD near the end of
		/// the class are two further, separate keys.
		/// </summary>
		public static readonly LocalizationKey _0_2_ERROR_USERPW = (LocalizationKey)"GENERATED_Exportable/0_2_ERROR_USERPW";
		public static readonly LocalizationKey _0_2_BODY_NEWUSER_1 = (LocalizationKey)"GENERATED_Exportable/0_2_BODY_NEWUSER_1";
		public static readonly LocalizationKey _0_BTN_REGISTER = (LocalizationKey)"GENERATED_Exportable/0_BTN_REGISTER";
		public static readonly LocalizationKey _0_3_TITLE = (LocalizationKey)"GENERATED_Exportable/0_3_TITLE";
		public static readonly LocalizationKey _0_3_BODY = (LocalizationKey)"GENERATED_Exportable/0_3_BODY";
		/// <summary>
		/// The FRM_ keys from here to FRM_BIRTHDAY have no numeric prefix, unlike the 0_3 keys
		/// around them. Their strings follow the same rule: prefix plus field name without the
		/// underscore, so _FRM_EMAILCHECK maps to "GENERATED_Exportable/FRM_EMAILCHECK".
		/// </summary>
		public static readonly LocalizationKey _FRM_NAME = (LocalizationKey)"GENERATED_Exportable/FRM_NAME";
		public static readonly LocalizationKey _FRM_PASSWORD = (LocalizationKey)"GENERATED_Exportable/FRM_PASSWORD";
		public static readonly LocalizationKey _FRM_PASSWORDCHECK = (LocalizationKey)"GENERATED_Exportable/FRM_PASSWORDCHECK";
		public static readonly LocalizationKey _FRM_FNAME = (LocalizationKey)"GENERATED_Exportable/FRM_FNAME";
		public static readonly LocalizationKey _FRM_LNAME = (LocalizationKey)"GENERATED_Exportable/FRM_LNAME";
		public static readonly LocalizationKey _FRM_EMAIL = (LocalizationKey)"GENERATED_Exportable/FRM_EMAIL";
		public static readonly LocalizationKey _FRM_EMAILCHECK = (LocalizationKey)"GENERATED_Exportable/FRM_EMAILCHECK";
		public static readonly LocalizationKey _FRM_MOBILE = (LocalizationKey)"GENERATED_Exportable/FRM_MOBILE";
		/// <summary>
		/// FRM_BIRTHDAY here and FRM_BIRTHD further down are two distinct keys with distinct
		/// strings. Because both are LocalizationKey fields, the compiler accepts either in the
		/// same place. Pick by name, not by type.
		/// </summary>
		public static readonly LocalizationKey _FRM_BIRTHDAY = (LocalizationKey)"GENERATED_Exportable/FRM_BIRTHDAY";
		public static readonly LocalizationKey _0_3_TITLE_CITY = (LocalizationKey)"GENERATED_Exportable/0_3_TITLE_CITY";
		/// <summary>
		/// The checkbox keys here are declared in the order CITY1, CITY2, CITY5, CITY4, and
		/// CHBX_CITY3 is declared much further down. Since no initializer depends on another field,
		/// that order has no effect on any value. Fields can be moved without changing behaviour.
		/// </summary>
		public static readonly LocalizationKey _CHBX_CITY1 = (LocalizationKey)"GENERATED_Exportable/CHBX_CITY1";
		public static readonly LocalizationKey _CHBX_CITY2 = (LocalizationKey)"GENERATED_Exportable/CHBX_CITY2";
		public static readonly LocalizationKey _CHBX_CITY5 = (LocalizationKey)"GENERATED_Exportable/CHBX_CITY5";
		public static readonly LocalizationKey _CHBX_CITY4 = (LocalizationKey)"GENERATED_Exportable/CHBX_CITY4";
		/// <summary>
		/// 1_2_SUBTITLE_HAND is declared among the 0_3 keys, and RDBTN_LINKS and RDBTN_RECHTS
		/// follow it. The other 1_2 keys sit further down. Position in this class carries no
		/// meaning; only the string assigned matters.
		/// </summary>
		public static readonly LocalizationKey _1_2_SUBTITLE_HAND = (LocalizationKey)"GENERATED_Exportable/1_2_SUBTITLE_HAND";
		public static readonly LocalizationKey _RDBTN_LINKS = (LocalizationKey)"GENERATED_Exportable/RDBTN_LINKS";
		public static readonly LocalizationKey _RDBTN_RECHTS = (LocalizationKey)"GENERATED_Exportable/RDBTN_RECHTS";
		/// <summary>
		/// Three 0_3_CHBX keys, each a separate field. 0_3_ERROR_FIELDS follows a few lines later
		/// as its own key.
		/// </summary>
		public static readonly LocalizationKey _0_3_CHBX_TERMS = (LocalizationKey)"GENERATED_Exportable/0_3_CHBX_TERMS";
		public static readonly LocalizationKey _0_3_CHBX_RULES = (LocalizationKey)"GENERATED_Exportable/0_3_CHBX_RULES";
		public static readonly LocalizationKey _0_3_CHBX_AGE = (LocalizationKey)"GENERATED_Exportable/0_3_CHBX_AGE";
		public static readonly LocalizationKey _BTN_SAVE = (LocalizationKey)"GENERATED_Exportable/BTN_SAVE";
		public static readonly LocalizationKey _0_3_ERROR_FIELDS = (LocalizationKey)"GENERATED_Exportable/0_3_ERROR_FIELDS";
		/// <summary>
		/// The 0_5 title and body pair is followed by BTN_BACK, one of several unprefixed BTN_ keys
		/// shared by name rather than by numeric group.
		/// </summary>
		public static readonly LocalizationKey _0_5_TITLE = (LocalizationKey)"GENERATED_Exportable/0_5_TITLE";
		public static readonly LocalizationKey _0_5_BODY = (LocalizationKey)"GENERATED_Exportable/0_5_BODY";
		public static readonly LocalizationKey _BTN_BACK = (LocalizationKey)"GENERATED_Exportable/BTN_BACK";
		/// <summary>
		/// Four BTN_LIVE keys in the order CITY3, CITY2, CITY5, CITY4. There is no BTN_LIVE_CITY1
		/// field, unlike the CHBX group above, which has one.
		/// </summary>
		public static readonly LocalizationKey _BTN_LIVE_CITY3 = (LocalizationKey)"GENERATED_Exportable/BTN_LIVE_CITY3";
		public static readonly LocalizationKey _BTN_LIVE_CITY2 = (LocalizationKey)"GENERATED_Exportable/BTN_LIVE_CITY2";
		public static readonly LocalizationKey _BTN_LIVE_CITY5 = (LocalizationKey)"GENERATED_Exportable/BTN_LIVE_CITY5";
		public static readonly LocalizationKey _BTN_LIVE_CITY4 = (LocalizationKey)"GENERATED_Exportable/BTN_LIVE_CITY4";
		/// <summary>
		/// BTN_DR and BTN_TRNM are distinct from 3_1_BTN_DR, BTN_DR_MYSTAT, BTN_DRTUT and
		/// BTN_TRNM_STAT declared later. Each is a separate string.
		/// </summary>
		public static readonly LocalizationKey _BTN_DR = (LocalizationKey)"GENERATED_Exportable/BTN_DR";
		public static readonly LocalizationKey _BTN_TRNM = (LocalizationKey)"GENERATED_Exportable/BTN_TRNM";
		public static readonly LocalizationKey _BTN_RULES = (LocalizationKey)"GENERATED_Exportable/BTN_RULES";
		public static readonly LocalizationKey _BTN_SETTINGS = (LocalizationKey)"GENERATED_Exportable/BTN_SETTINGS";
		/// <summary>
		/// The 1_2 keys resume here. FRM_BIRTHD and CHBX_CITY3 sit inside this run and are still
		/// ordinary unprefixed keys.
		/// </summary>
		public static readonly LocalizationKey _1_2_TITLE = (LocalizationKey)"GENERATED_Exportable/1_2_TITLE";
		public static readonly LocalizationKey _1_2_SUBTITLE_PROFIL = (LocalizationKey)"GENERATED_Exportable/1_2_SUBTITLE_PROFIL";
		public static readonly LocalizationKey _FRM_BIRTHD = (LocalizationKey)"GENERATED_Exportable/FRM_BIRTHD";
		public static readonly LocalizationKey _1_2_SUBTITLE_CITY = (LocalizationKey)"GENERATED_Exportable/1_2_SUBTITLE_CITY";
		public static readonly LocalizationKey _CHBX_CITY3 = (LocalizationKey)"GENERATED_Exportable/CHBX_CITY3";
		public static readonly LocalizationKey _1_2_SUBTITLE_LANGUAGE = (LocalizationKey)"GENERATED_Exportable/1_2_SUBTITLE_LANGUAGE";
		/// <summary>
		/// RDBTN_DE, RDBTN_FR and RDBTN_IT end like the 0_0_BTN_1 keys near the top but are
		/// separate strings.
		/// </summary>
		public static readonly LocalizationKey _RDBTN_DE = (LocalizationKey)"GENERATED_Exportable/RDBTN_DE";
		public static readonly LocalizationKey _RDBTN_FR = (LocalizationKey)"GENERATED_Exportable/RDBTN_FR";
		public static readonly LocalizationKey _RDBTN_IT = (LocalizationKey)"GENERATED_Exportable/RDBTN_IT";
		public static readonly LocalizationKey _BODY_LOGGOUT = (LocalizationKey)"GENERATED_Exportable/BODY_LOGGOUT";
		/// <summary>
		/// A 1_3 title and body pair, built like every other key: prefix plus field name without
		/// the underscore.
		/// </summary>
		public static readonly LocalizationKey _1_3_TITLE = (LocalizationKey)"GENERATED_Exportable/1_3_TITLE";
		public static readonly LocalizationKey _1_3_BODY = (LocalizationKey)"GENERATED_Exportable/1_3_BODY";
		/// <summary>
		/// Three tutorial keys numbered 1 to 3. Their tooltip keys follow in three runs: 8 tooltips
		/// for tutorial 1, 11 for tutorial 2 and 3 for tutorial 3.
		/// </summary>
		public static readonly LocalizationKey _2_0_TUTORIAL_1 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1";
		public static readonly LocalizationKey _2_0_TUTORIAL_2 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2";
		public static readonly LocalizationKey _2_0_TUTORIAL_3 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_3";
		/// <summary>
		/// TOOLTIP_1 to TOOLTIP_8 for tutorial 1, each without a BODY variant.
		/// </summary>
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_1 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_1";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_2 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_2";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_3 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_3";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_4 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_4";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_5 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_5";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_6 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_6";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_7 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_7";
		public static readonly LocalizationKey _2_0_TUTORIAL_1_TOOLTIP_8 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_1_TOOLTIP_8";
		/// <summary>
		/// Tutorial 2 tooltips run from 1 to 11. Tooltips 2, 4 and 7 also have a separate _BODY key
		/// declared right after them. Each BODY key is its own field and string; it is not derived
		/// from the unsuffixed key at runtime.
		/// </summary>
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_1 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_1";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_2 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_2";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_2_BODY = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_2_BODY";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_3 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_3";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_4 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_4";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_4_BODY = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_4_BODY";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_5 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_5";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_6 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_6";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_7 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_7";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_7_BODY = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_7_BODY";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_8 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_8";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_9 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_9";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_10 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_10";
		public static readonly LocalizationKey _2_0_TUTORIAL_2_TOOLTIP_11 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_2_TOOLTIP_11";
		/// <summary>
		/// Tutorial 3 tooltips run from 1 to 3, and only tooltip 3 has a _BODY companion.
		/// </summary>
		public static readonly LocalizationKey _2_0_TUTORIAL_3_TOOLTIP_1 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_3_TOOLTIP_1";
		public static readonly LocalizationKey _2_0_TUTORIAL_3_TOOLTIP_2 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_3_TOOLTIP_2";
		public static readonly LocalizationKey _2_0_TUTORIAL_3_TOOLTIP_3 = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_3_TOOLTIP_3";
		public static readonly LocalizationKey _2_0_TUTORIAL_3_TOOLTIP_3_BODY = (LocalizationKey)"GENERATED_Exportable/2_0_TUTORIAL_3_TOOLTIP_3_BODY";
		/// <summary>
		/// The 2_1 keys are followed by BTN_DR_MYSTAT and BTN_DRTUT, which have no numeric prefix.
		/// </summary>
		public static readonly LocalizationKey _2_1_TITLE = (LocalizationKey)"GENERATED_Exportable/2_1_TITLE";
		public static readonly LocalizationKey _2_1_BTN_PLAY = (LocalizationKey)"GENERATED_Exportable/2_1_BTN_PLAY";
		public static readonly LocalizationKey _BTN_DR_MYSTAT = (LocalizationKey)"GENERATED_Exportable/BTN_DR_MYSTAT";
		public static readonly LocalizationKey _BTN_DRTUT = (LocalizationKey)"GENERATED_Exportable/BTN_DRTUT";
		public static readonly LocalizationKey _2_2_TITLE = (LocalizationKey)"GENERATED_Exportable/2_2_TITLE";
		/// <summary>
		/// BTN_EASY, BTN_MED and BTN_HRD share their endings with 2_4_SUBTITLE_EASY, _MED and _HRD
		/// further down. They are still six distinct keys.
		/// </summary>
		public static readonly LocalizationKey _BTN_EASY = (LocalizationKey)"GENERATED_Exportable/BTN_EASY";
		public static readonly LocalizationKey _BTN_MED = (LocalizationKey)"GENERATED_Exportable/BTN_MED";
		public static readonly LocalizationKey _BTN_HRD = (LocalizationKey)"GENERATED_Exportable/BTN_HRD";
		/// <summary>
		/// A 2_3_1 title, body and start key. The four HOLENAME keys after them end like the
		/// CLUB_NAME keys at the top of the class.
		/// </summary>
		public static readonly LocalizationKey _2_3_1_TITLE = (LocalizationKey)"GENERATED_Exportable/2_3_1_TITLE";
		public static readonly LocalizationKey _2_3_1_BODY = (LocalizationKey)"GENERATED_Exportable/2_3_1_BODY";
		public static readonly LocalizationKey _2_3_1_START = (LocalizationKey)"GENERATED_Exportable/2_3_1_START";
		public static readonly LocalizationKey _2_3_HOLENAME_PUTTER = (LocalizationKey)"GENERATED_Exportable/2_3_HOLENAME_PUTTER";
		public static readonly LocalizationKey _2_3_HOLENAME_WEDGE = (LocalizationKey)"GENERATED_Exportable/2_3_HOLENAME_WEDGE";
		public static readonly LocalizationKey _2_3_HOLENAME_IRON = (LocalizationKey)"GENERATED_Exportable/2_3_HOLENAME_IRON";
		public static readonly LocalizationKey _2_3_HOLENAME_DRIVER = (LocalizationKey)"GENERATED_Exportable/2_3_HOLENAME_DRIVER";
		/// <summary>
		/// The 2_4 keys are split. Three are here, and three more (SUBTITLE_EASY, _MED, _HRD) come
		/// after the 2_6 keys. Declaration order does not affect their values.
		/// </summary>
		public static readonly LocalizationKey _2_4_TITLE = (LocalizationKey)"GENERATED_Exportable/2_4_TITLE";
		public static readonly LocalizationKey _2_4_SUBTITLE_DIFFICULTY = (LocalizationKey)"GENERATED_Exportable/2_4_SUBTITLE_DIFFICULTY";
		public static readonly LocalizationKey _2_4_STAT = (LocalizationKey)"GENERATED_Exportable/2_4_STAT";
		/// <summary>
		/// BTN_SHARE, BTN_PLAYAGAIN and BTN_STARTMENU are unprefixed button keys. BTN_SHARE is
		/// separate from the BTN_SHARE_FB, _TW and _WA keys below.
		/// </summary>
		public static readonly LocalizationKey _BTN_SHARE = (LocalizationKey)"GENERATED_Exportable/BTN_SHARE";
		public static readonly LocalizationKey _BTN_PLAYAGAIN = (LocalizationKey)"GENERATED_Exportable/BTN_PLAYAGAIN";
		public static readonly LocalizationKey _BTN_STARTMENU = (LocalizationKey)"GENERATED_Exportable/BTN_STARTMENU";
		/// <summary>
		/// The 2_6 keys are split in two as well. 2_6_DR_STAT_OVERALL comes after the 2_4 subtitle
		/// keys.
		/// </summary>
		public static readonly LocalizationKey _2_6_TITLE = (LocalizationKey)"GENERATED_Exportable/2_6_TITLE";
		public static readonly LocalizationKey _2_6_SUBTITLE_ACCURACY = (LocalizationKey)"GENERATED_Exportable/2_6_SUBTITLE_ACCURACY";
		public static readonly LocalizationKey _2_6_GRAPH_ACCURACY_CLUBS = (LocalizationKey)"GENERATED_Exportable/2_6_GRAPH_ACCURACY_CLUBS";
		public static readonly LocalizationKey _2_6_SUBTITLE_DETAIL = (LocalizationKey)"GENERATED_Exportable/2_6_SUBTITLE_DETAIL";
		public static readonly LocalizationKey _2_4_SUBTITLE_EASY = (LocalizationKey)"GENERATED_Exportable/2_4_SUBTITLE_EASY";
		public static readonly LocalizationKey _2_4_SUBTITLE_MED = (LocalizationKey)"GENERATED_Exportable/2_4_SUBTITLE_MED";
		public static readonly LocalizationKey _2_4_SUBTITLE_HRD = (LocalizationKey)"GENERATED_Exportable/2_4_SUBTITLE_HRD";
		public static readonly LocalizationKey _2_6_DR_STAT_OVERALL = (LocalizationKey)"GENERATED_Exportable/2_6_DR_STAT_OVERALL";
		public static readonly LocalizationKey _2_7_TITLE = (LocalizationKey)"GENERATED_Exportable/2_7_TITLE";
		/// <summary>
		/// Three share-button keys ending FB, TW and WA, then SHARE_TEXT as its own key. Nothing
		/// here combines them; each is resolved on its own.
		/// </summary>
		public static readonly LocalizationKey _BTN_SHARE_FB = (LocalizationKey)"GENERATED_Exportable/BTN_SHARE_FB";
		public static readonly LocalizationKey _BTN_SHARE_TW = (LocalizationKey)"GENERATED_Exportable/BTN_SHARE_TW";
		public static readonly LocalizationKey _BTN_SHARE_WA = (LocalizationKey)"GENERATED_Exportable/BTN_SHARE_WA";
		public static readonly LocalizationKey _SHARE_TEXT = (LocalizationKey)"GENERATED_Exportable/SHARE_TEXT";
		/// <summary>
		/// BTN_CONTINUE and BTN_DR_RESTART are unprefixed keys placed between the 2_7 and 3_0
		/// groups.
		/// </summary>
		public static readonly LocalizationKey _BTN_CONTINUE = (LocalizationKey)"GENERATED_Exportable/BTN_CONTINUE";
		public static readonly LocalizationKey _BTN_DR_RESTART = (LocalizationKey)"GENERATED_Exportable/BTN_DR_RESTART";
		/// <summary>
		/// After the 3_0 title and body come one SUBTITLE and one BTN key per city, in the order
		/// CITY3, CITY2, CITY5, CITY4. That is eight keys in pairs, then 3_0_BTN_PLAYNOW.
		/// </summary>
		public static readonly LocalizationKey _3_0_TITLE = (LocalizationKey)"GENERATED_Exportable/3_0_TITLE";
		public static readonly LocalizationKey _3_0_BODY = (LocalizationKey)"GENERATED_Exportable/3_0_BODY";
		public static readonly LocalizationKey _3_0_SUBTITLE_CITY3 = (LocalizationKey)"GENERATED_Exportable/3_0_SUBTITLE_CITY3";
		public static readonly LocalizationKey _3_0_BTN_CITY3 = (LocalizationKey)"GENERATED_Exportable/3_0_BTN_CITY3";
		public static readonly LocalizationKey _3_0_SUBTITLE_CITY2 = (LocalizationKey)"GENERATED_Exportable/3_0_SUBTITLE_CITY2";
		public static readonly LocalizationKey _3_0_BTN_CITY2 = (LocalizationKey)"GENERATED_Exportable/3_0_BTN_CITY2";
		public static readonly LocalizationKey _3_0_SUBTITLE_CITY5 = (LocalizationKey)"GENERATED_Exportable/3_0_SUBTITLE_CITY5";
		public static readonly LocalizationKey _3_0_BTN_CITY5 = (LocalizationKey)"GENERATED_Exportable/3_0_BTN_CITY5";
		public static readonly LocalizationKey _3_0_SUBTITLE_CITY4 = (LocalizationKey)"GENERATED_Exportable/3_0_SUBTITLE_CITY4";
		public static readonly LocalizationKey _3_0_BTN_CITY4 = (LocalizationKey)"GENERATED_Exportable/3_0_BTN_CITY4";
		public static readonly LocalizationKey _3_0_BTN_PLAYNOW = (LocalizationKey)"GENERATED_Exportable/3_0_BTN_PLAYNOW";
		public static readonly LocalizationKey _3_1_TITLE = (LocalizationKey)"GENERATED_Exportable/3_1_TITLE";
		public static readonly LocalizationKey _3_1_SUBTITLE = (LocalizationKey)"GENERATED_Exportable/3_1_SUBTITLE";
		/// <summary>
		/// The 3_1_BODY keys carry an index and a city. CITY2, CITY5 and CITY4 each have indices 1,
		/// 2 and 3, while CITY3 has only 1 and 3 here. Code that picks one of these fields per city
		/// must account for that set.
		/// </summary>
		public static readonly LocalizationKey _3_1_BODY_1_CITY3 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_1_CITY3";
		public static readonly LocalizationKey _3_1_BODY_1_CITY2 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_1_CITY2";
		public static readonly LocalizationKey _3_1_BODY_3_CITY3 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_3_CITY3";
		public static readonly LocalizationKey _3_1_BODY_2_CITY2 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_2_CITY2";
		public static readonly LocalizationKey _3_1_BODY_3_CITY2 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_3_CITY2";
		public static readonly LocalizationKey _3_1_BODY_1_CITY5 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_1_CITY5";
		public static readonly LocalizationKey _3_1_BODY_2_CITY5 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_2_CITY5";
		public static readonly LocalizationKey _3_1_BODY_3_CITY5 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_3_CITY5";
		public static readonly LocalizationKey _3_1_BODY_1_CITY4 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_1_CITY4";
		public static readonly LocalizationKey _3_1_BODY_2_CITY4 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_2_CITY4";
		public static readonly LocalizationKey _3_1_BODY_3_CITY4 = (LocalizationKey)"GENERATED_Exportable/3_1_BODY_3_CITY4";
		/// <summary>
		/// 3_1_BTN_DR is a separate key from BTN_DR, and 3_2_PLAYNOW is separate from
		/// 3_0_BTN_PLAYNOW.
		/// </summary>
		public static readonly LocalizationKey _3_1_BTN_DR = (LocalizationKey)"GENERATED_Exportable/3_1_BTN_DR";
		public static readonly LocalizationKey _3_2_PLAYNOW = (LocalizationKey)"GENERATED_Exportable/3_2_PLAYNOW";
		/// <summary>
		/// A 3_3 title and body pair, followed by BTN_OK, which has no numeric prefix.
		/// </summary>
		public static readonly LocalizationKey _3_3_TITLE = (LocalizationKey)"GENERATED_Exportable/3_3_TITLE";
		public static readonly LocalizationKey _3_3_BODY = (LocalizationKey)"GENERATED_Exportable/3_3_BODY";
		public static readonly LocalizationKey _BTN_OK = (LocalizationKey)"GENERATED_Exportable/BTN_OK";
		/// <summary>
		/// A 3_4 subtitle and body pair, followed by BTN_TRNM_STAT.
		/// </summary>
		public static readonly LocalizationKey _3_4_SUBTITLE = (LocalizationKey)"GENERATED_Exportable/3_4_SUBTITLE";
		public static readonly LocalizationKey _3_4_BODY = (LocalizationKey)"GENERATED_Exportable/3_4_BODY";
		public static readonly LocalizationKey _BTN_TRNM_STAT = (LocalizationKey)"GENERATED_Exportable/BTN_TRNM_STAT";
		/// <summary>
		/// The 4_0 body keys begin here. CH_TG and CH_TG_WRONG are two separate keys, not one key
		/// with a flag.
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_START = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_START";
		public static readonly LocalizationKey _4_0_BODY_CH_TG = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_CH_TG";
		public static readonly LocalizationKey _4_0_BODY_CH_TG_WRONG = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_CH_TG_WRONG";
		/// <summary>
		/// Thirty-six TG keys follow, nine per city, with indices 1 to 9 and cities in the order
		/// CITY3, CITY2, CITY5, CITY4. Each string is built the usual way. For example, index 4
		/// with CITY5 is the field _4_0_BODY_TG_4_CITY5 with the string
		/// "GENERATED_Exportable/4_0_BODY_TG_4_CITY5".
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_TG_1_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_1_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_2_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_2_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_3_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_3_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_4_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_4_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_5_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_5_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_6_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_6_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_7_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_7_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_8_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_8_CITY3";
		public static readonly LocalizationKey _4_0_BODY_TG_9_CITY3 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_9_CITY3";
		/// <summary>
		/// The second block of nine TG keys, for CITY2, indices 1 to 9.
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_TG_1_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_1_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_2_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_2_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_3_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_3_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_4_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_4_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_5_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_5_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_6_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_6_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_7_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_7_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_8_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_8_CITY2";
		public static readonly LocalizationKey _4_0_BODY_TG_9_CITY2 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_9_CITY2";
		/// <summary>
		/// The third block of nine TG keys, for CITY5, indices 1 to 9.
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_TG_1_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_1_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_2_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_2_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_3_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_3_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_4_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_4_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_5_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_5_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_6_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_6_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_7_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_7_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_8_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_8_CITY5";
		public static readonly LocalizationKey _4_0_BODY_TG_9_CITY5 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_9_CITY5";
		/// <summary>
		/// The fourth block of nine TG keys, for CITY4, indices 1 to 9, which ends the TG run.
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_TG_1_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_1_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_2_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_2_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_3_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_3_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_4_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_4_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_5_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_5_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_6_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_6_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_7_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_7_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_8_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_8_CITY4";
		public static readonly LocalizationKey _4_0_BODY_TG_9_CITY4 = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_TG_9_CITY4";
		/// <summary>
		/// 4_0_BTN_TG_LOCK follows the TG body keys as a single key with no city or index.
		/// </summary>
		public static readonly LocalizationKey _4_0_BTN_TG_LOCK = (LocalizationKey)"GENERATED_Exportable/4_0_BTN_TG_LOCK";
		public static readonly LocalizationKey _4_0_1_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_1_TITLE";
		public static readonly LocalizationKey _4_0_1_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_1_BODY";
		/// <summary>
		/// Four label keys end LEFT, CENTER, RIGHT_SINGULAR and RIGHT_PLURAL. The right label has
		/// two separate keys, so the choice between singular and plural is made wherever these
		/// fields are used, not here. The field names and strings both read OVERALY, letter for
		/// letter.
		/// </summary>
		public static readonly LocalizationKey _4_0_2_REPLAY_OVERALY_LABEL_LEFT = (LocalizationKey)"GENERATED_Exportable/4_0_2_REPLAY_OVERALY_LABEL_LEFT";
		public static readonly LocalizationKey _4_0_2_REPLAY_OVERALY_LABEL_CENTER = (LocalizationKey)"GENERATED_Exportable/4_0_2_REPLAY_OVERALY_LABEL_CENTER";
		public static readonly LocalizationKey _4_0_2_REPLAY_OVERALY_LABEL_RIGHT_SINGULAR = (LocalizationKey)"GENERATED_Exportable/4_0_2_REPLAY_OVERALY_LABEL_RIGHT_SINGULAR";
		public static readonly LocalizationKey _4_0_2_REPLAY_OVERALY_LABEL_RIGHT_PLURAL = (LocalizationKey)"GENERATED_Exportable/4_0_2_REPLAY_OVERALY_LABEL_RIGHT_PLURAL";
		/// <summary>
		/// 4_0_3_BODY is declared before 4_0_2_BODY. Since the fields are independent, this order
		/// changes nothing.
		/// </summary>
		public static readonly LocalizationKey _4_0_3_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_3_BODY";
		public static readonly LocalizationKey _4_0_2_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_2_BODY";
		public static readonly LocalizationKey _4_0_4_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_4_TITLE";
		public static readonly LocalizationKey _4_0_4_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_4_BODY";
		/// <summary>
		/// 4_0_4_BTN_RESET_BALL and its _NO companion are separate from the unprefixed
		/// BTN_RESET_BALL declared further down.
		/// </summary>
		public static readonly LocalizationKey _4_0_4_BTN_RESET_BALL = (LocalizationKey)"GENERATED_Exportable/4_0_4_BTN_RESET_BALL";
		public static readonly LocalizationKey _4_0_4_BTN_RESET_BALL_NO = (LocalizationKey)"GENERATED_Exportable/4_0_4_BTN_RESET_BALL_NO";
		public static readonly LocalizationKey _4_0_5_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_5_TITLE";
		public static readonly LocalizationKey _4_0_5_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_5_BODY";
		/// <summary>
		/// 4_0_6 has a title and body, followed by BTN_TO_MAP. 4_0_7 has only a body key, with no
		/// title.
		/// </summary>
		public static readonly LocalizationKey _4_0_6_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_6_TITLE";
		public static readonly LocalizationKey _4_0_6_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_6_BODY";
		public static readonly LocalizationKey _BTN_TO_MAP = (LocalizationKey)"GENERATED_Exportable/BTN_TO_MAP";
		public static readonly LocalizationKey _4_0_7_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_7_BODY";
		public static readonly LocalizationKey _4_0_8_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_8_TITLE";
		public static readonly LocalizationKey _4_0_8_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_8_BODY";
		/// <summary>
		/// 4_0_9 splits into 9_1 and 9_2, each with its own title and body, before the 4_0_11 pair.
		/// </summary>
		public static readonly LocalizationKey _4_0_9_1_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_9_1_TITLE";
		public static readonly LocalizationKey _4_0_9_1_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_9_1_BODY";
		public static readonly LocalizationKey _4_0_9_2_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_9_2_TITLE";
		public static readonly LocalizationKey _4_0_9_2_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_9_2_BODY";
		public static readonly LocalizationKey _4_0_11_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_11_TITLE";
		public static readonly LocalizationKey _4_0_11_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_11_BODY";
		/// <summary>
		/// Three 4_3 button keys. 4_3_BTN_NEXT is a different key from 4_4_BTN_NEXT a few lines
		/// below.
		/// </summary>
		public static readonly LocalizationKey _4_3_BTN_REPLAY = (LocalizationKey)"GENERATED_Exportable/4_3_BTN_REPLAY";
		public static readonly LocalizationKey _4_3_BTN_SKIP = (LocalizationKey)"GENERATED_Exportable/4_3_BTN_SKIP";
		public static readonly LocalizationKey _4_3_BTN_NEXT = (LocalizationKey)"GENERATED_Exportable/4_3_BTN_NEXT";
		public static readonly LocalizationKey _4_4_TITLE = (LocalizationKey)"GENERATED_Exportable/4_4_TITLE";
		public static readonly LocalizationKey _4_4_BODY = (LocalizationKey)"GENERATED_Exportable/4_4_BODY";
		public static readonly LocalizationKey _4_4_BTN_NEXT = (LocalizationKey)"GENERATED_Exportable/4_4_BTN_NEXT";
		/// <summary>
		/// The 4_5 keys include three MYSTAT_FIN keys ending OVERALL, CLUBS and DETAIL. The 4_6
		/// group below has STAT_FIN_OVERALL only.
		/// </summary>
		public static readonly LocalizationKey _4_5_TITLE = (LocalizationKey)"GENERATED_Exportable/4_5_TITLE";
		public static readonly LocalizationKey _4_5_BODY = (LocalizationKey)"GENERATED_Exportable/4_5_BODY";
		public static readonly LocalizationKey _4_5_MYSTAT_FIN_OVERALL = (LocalizationKey)"GENERATED_Exportable/4_5_MYSTAT_FIN_OVERALL";
		public static readonly LocalizationKey _4_5_MYSTAT_FIN_CLUBS = (LocalizationKey)"GENERATED_Exportable/4_5_MYSTAT_FIN_CLUBS";
		public static readonly LocalizationKey _4_5_MYSTAT_FIN_DETAIL = (LocalizationKey)"GENERATED_Exportable/4_5_MYSTAT_FIN_DETAIL";
		/// <summary>
		/// The 4_6 title and friend-selection keys come before the popup keys, which have no
		/// numeric prefix.
		/// </summary>
		public static readonly LocalizationKey _4_6_TITLE = (LocalizationKey)"GENERATED_Exportable/4_6_TITLE";
		public static readonly LocalizationKey _4_6_SEL_FRIENDS = (LocalizationKey)"GENERATED_Exportable/4_6_SEL_FRIENDS";
		public static readonly LocalizationKey _4_6_STAT_FIN_OVERALL = (LocalizationKey)"GENERATED_Exportable/4_6_STAT_FIN_OVERALL";
		/// <summary>
		/// The popup keys come in HEADER and BODY pairs: NO_GPS, NO_NETWORK, SERVER_DOWN,
		/// OUTDATED_VERSION and the connection-error pair, five pairs in all.
		/// </summary>
		public static readonly LocalizationKey _POPUP_NO_GPS_HEADER = (LocalizationKey)"GENERATED_Exportable/POPUP_NO_GPS_HEADER";
		public static readonly LocalizationKey _POPUP_NO_GPS_BODY = (LocalizationKey)"GENERATED_Exportable/POPUP_NO_GPS_BODY";
		public static readonly LocalizationKey _POPUP_NO_NETWORK_HEADER = (LocalizationKey)"GENERATED_Exportable/POPUP_NO_NETWORK_HEADER";
		public static readonly LocalizationKey _POPUP_NO_NETWORK_BODY = (LocalizationKey)"GENERATED_Exportable/POPUP_NO_NETWORK_BODY";
		public static readonly LocalizationKey _POPUP_SERVER_DOWN_HEADER = (LocalizationKey)"GENERATED_Exportable/POPUP_SERVER_DOWN_HEADER";
		public static readonly LocalizationKey _POPUP_SERVER_DOWN_BODY = (LocalizationKey)"GENERATED_Exportable/POPUP_SERVER_DOWN_BODY";
		public static readonly LocalizationKey _POPUP_OUTDATED_VERSION_HEADER = (LocalizationKey)"GENERATED_Exportable/POPUP_OUTDATED_VERSION_HEADER";
		public static readonly LocalizationKey _POPUP_OUTDATED_VERSION_BODY = (LocalizationKey)"GENERATED_Exportable/POPUP_OUTDATED_VERSION_BODY";
		/// <summary>
		/// This pair breaks the naming rule. The field _POPUP_CONNECTION_ERROR_HEADER holds
		/// "GENERATED_Exportable/POPUP_UNKNOWN_CONNECTION_ERROR_HEADER", and the BODY field holds
		/// the matching UNKNOWN string. Renaming the field leaves the string unchanged, and a
		/// search for the field name will not find the string text.
		/// </summary>
		public static readonly LocalizationKey _POPUP_CONNECTION_ERROR_HEADER = (LocalizationKey)"GENERATED_Exportable/POPUP_UNKNOWN_CONNECTION_ERROR_HEADER";
		public static readonly LocalizationKey _POPUP_CONNECTION_ERROR_BODY = (LocalizationKey)"GENERATED_Exportable/POPUP_UNKNOWN_CONNECTION_ERROR_BODY";
		/// <summary>
		/// BODY_CONFIRM_PW is a standalone key, separate from the FRM_PASSWORDCHECK form key.
		/// </summary>
		public static readonly LocalizationKey _BODY_CONFIRM_PW = (LocalizationKey)"GENERATED_Exportable/BODY_CONFIRM_PW";
		/// <summary>
		/// The four URL_ keys are LocalizationKey values like every other field here. The address
		/// each one resolves to is not stored in this class, only the key string.
		/// </summary>
		public static readonly LocalizationKey _URL_GAME = (LocalizationKey)"GENERATED_Exportable/URL_GAME";
		public static readonly LocalizationKey _URL_GUIDEBOOK = (LocalizationKey)"GENERATED_Exportable/URL_GUIDEBOOK";
		public static readonly LocalizationKey _URL_RULES = (LocalizationKey)"GENERATED_Exportable/URL_RULES";
		public static readonly LocalizationKey _URL_FAQ = (LocalizationKey)"GENERATED_Exportable/URL_FAQ";
		/// <summary>
		/// BTN_RESET_BALL is separate from 4_0_4_BTN_RESET_BALL above, with a different string.
		/// </summary>
		public static readonly LocalizationKey _BTN_RESET_BALL = (LocalizationKey)"GENERATED_Exportable/BTN_RESET_BALL";
		public static readonly LocalizationKey _4_0_13_TITLE = (LocalizationKey)"GENERATED_Exportable/4_0_13_TITLE";
		public static readonly LocalizationKey _4_0_13_BODY = (LocalizationKey)"GENERATED_Exportable/4_0_13_BODY";
		/// <summary>
		/// ERROR_USER and ERROR_PASSWORD are two separate keys, distinct from the combined
		/// 0_2_ERROR_USERPW.
		/// </summary>
		public static readonly LocalizationKey _ERROR_USER = (LocalizationKey)"GENERATED_Exportable/ERROR_USER";
		public static readonly LocalizationKey _ERROR_PASSWORD = (LocalizationKey)"GENERATED_Exportable/ERROR_PASSWORD";
		/// <summary>
		/// Last key in the class. Field names in a class must be unique, and every string but the
		/// two connection-error ones equals the prefix plus its field name. Those two use UNKNOWN
		/// names that no other field has, so all strings here are distinct. A new key keeps that
		/// property if it follows the same shape: a static readonly field, an underscore-prefixed
		/// name and the matching prefixed string.
		/// </summary>
		public static readonly LocalizationKey _4_0_BODY_COLLECT_POWERUPS = (LocalizationKey)"GENERATED_Exportable/4_0_BODY_COLLECT_POWERUPS";
	}
}
