/*
 * Holds the read-only gameplay values of one golf club: identifiers, distance range, power limits
 * and deviation bounds, plus two localization keys for its display and statistics names. One
 * constructor converts a server-sent Config.Club by building both keys from its stringId and
 * narrowing each double to float, then hands off to the full constructor, which only stores the
 * values. Properties expose the values, translate the names on each read, derive a power ratio and
 * build resource paths for the club's sprites.
 */
using Braravex.Unity.Engine.Localization;

using UnityEngine.UI;

using DG.Tweening;


namespace Braravex.SUG
{
    /// <summary>
    /// Immutable: every field is readonly and is set once in the full constructor.
    /// </summary>
    public sealed class Club
    {
        #region Constants

        private const string SPRITE_PATH_BASE = "Images/Sprites/UI/GolfClubs/";
        private const string POSTFIX_ICON = "_Icon";
        private const string POSTFIX_SWING = "_Swing";

        #endregion
        #region Fields

        private readonly int serverId;
        private readonly string uid;
        private readonly LocalizationKey nameKey;
        private readonly LocalizationKey statisticsNameKey;
        private readonly float minDistanceMeters;
        private readonly float optimalDistanceMeters;
        private readonly float maxDistanceMeters;
        private readonly float optimalPower;
        private readonly float maxPower;
        private readonly float minDeviation;
        private readonly float maxDeviation;

        #endregion
        #region Lifecycle

        /// <summary>
        /// Key names embed stringId, so "PUTTER" yields "GENERATED_Exportable/CLUB_NAME_PUTTER" and
        /// "GENERATED_Exportable/2_3_HOLENAME_PUTTER"; the double-to-float casts can lose
        /// precision.
        /// </summary>
        public Club(Config.Club prototype) : this(
                prototype.id,
                prototype.stringId,
                new LocalizationKey(
                    string.Format("GENERATED_Exportable/CLUB_NAME_{0}", prototype.stringId)
                ),
                new LocalizationKey(
                    string.Format("GENERATED_Exportable/2_3_HOLENAME_{0}", prototype.stringId)
                ),
                (float) prototype.minDistanceMeters,
                (float) prototype.optimalDistanceMeters,
                (float) prototype.maxDistanceMeters,
                (float) prototype.optimalPower,
                (float) prototype.maxPower,
                (float) prototype.minDeviation,
                (float) prototype.maxDeviation
            )
        {
        }

        public Club(
            int serverId,
            string uid, 
            LocalizationKey nameKey,
            LocalizationKey statisticsNameKey,
            float minDistanceMeters, 
            float optimalDistanceMeters, 
            float maxDistanceMeters, 
            float optimalPower,
            float maxPower,
            float minDeviation,
            float maxDeviation
        )
        {
            this.serverId = serverId;
            this.uid = uid;
            this.nameKey = nameKey;
            this.statisticsNameKey = statisticsNameKey;
            this.minDistanceMeters = minDistanceMeters;
            this.optimalDistanceMeters = optimalDistanceMeters;
            this.maxDistanceMeters = maxDistanceMeters;
            this.optimalPower = optimalPower;
            this.maxPower = maxPower;
            this.minDeviation = minDeviation;
            this.maxDeviation = maxDeviation;
        }

        #endregion
        #region Properties

        public int ServerId { get { return serverId; } }

        public string Uid { get { return uid; } }

        /// <summary>
        /// Calls GetTranslation on every read; nothing is cached.
        /// </summary>
        public string Name { get { return nameKey.GetTranslation(); } }

        public string StatisticsName { get { return statisticsNameKey.GetTranslation(); } }

        public float MinDistanceMeters { get { return minDistanceMeters; } }

        public float OptimalDistanceMeters { get { return optimalDistanceMeters; } }

        public float MaxDistanceMeters { get { return maxDistanceMeters; } }

        public float OptimalPower { get { return optimalPower; } }

        public float MaxPower { get { return maxPower; } }
        
        /// <summary>
        /// Ratio of maximum to optimal power: the default putter gives 0.5 / 0.3 ≈ 1.67 and the
        /// driver 1.5 / 1 = 1.5; an optimalPower of zero yields infinity or NaN from float
        /// division.
        /// </summary>
        public float MaxNormalizedPower { get { return maxPower / optimalPower; } }

        public float MinDeviation { get { return minDeviation; } }

        public float MaxDeviation { get { return maxDeviation; } }

        /// <summary>
        /// Built from uid, e.g. "Images/Sprites/UI/GolfClubs/PUTTER_Icon".
        /// </summary>
        public string SpritePathIcon { get { return SPRITE_PATH_BASE + uid + POSTFIX_ICON; } }

        /// <summary>
        /// Unlike the icon path, this one uses the name key's explicit string conversion, not uid
        /// or the translated name.
        /// </summary>
        public string SpritePathSwing { get { return SPRITE_PATH_BASE + (string) nameKey + POSTFIX_SWING; } }

        public override string ToString()
        {
            // Name is translated here, so the output depends on the localization lookup.
            return string.Format("[Club: ServerId={0}, Uid={1}, Name={2}]", ServerId, Uid, Name);
        }

        #endregion
    }
}
