/*
 * Holds the game settings the server delivers as JSON, including the list of clubs and the driving
 * range settings, and tracks the clock offset to the server. Setting ct stores the server time in
 * milliseconds and records its difference from the local epoch clock, and CurrentServerTime then
 * applies that difference to the local UTC time. The nested Club and DrivingRangeConfig classes
 * mirror the JSON shape. Inside Config these names resolve to the nested classes, not to
 * Braravex.SUG.Club or any other DrivingRangeConfig.
 */
using System;
using System.Collections.Generic;

using Braravex.Extensions;
using Braravex.Unity.Engine;

namespace Braravex.SUG
{
    public class Config
    {
        public int amac { get; set; }
        public int ijc { get; set; }
        public int iasc { get; set; }
        public int aec { get; set; }
        public int arc { get; set; }
        public int amc { get; set; }
        public bool debug { get; set; }
        public int iacc { get; set; }
        /// <summary>
        /// Writing this field directly leaves delta unchanged; only the ct setter updates the
        /// offset.
        /// </summary>
        public long Ct;
        public IList<Club> clubs { get; set; }
        public DrivingRangeConfig drivingRangeConfig { get; set; }
        public long tournament_player { get; set; }
        public long send_position { get; set; }
        public long tournament_swings { get; set; }
        public long world_data { get; set; }

        /// <summary>
        /// Server minus local milliseconds, taken when ct was last set; it stays 0 until then, so
        /// CurrentServerTime equals DateTime.UtcNow.
        /// </summary>
        private long delta;

        public long ct
        {
            get
            {
                return Ct;
            }
            set
            {
                Ct = value;
                // Example: ct = 5000 while EpochTime.CurrentMilliseconds returns 4000 gives delta
                // = 1000.
                delta = Ct - EpochTime.CurrentMilliseconds;
            }
        }

        public DateTime CurrentServerTime
        {
            get
            {
                // A server ahead by 1000 ms yields a time 1000 ms ahead of local UTC.
                return DateTime.UtcNow.AddMilliseconds(delta);
            }
        }

        public override string ToString()
        {
            // A null clubs list prints as empty; otherwise its items are joined with the
            // ToString(",") extension.
            return string.Format(
                "[Config: amac={0}, ijc={1}, iasc={2}, aec={3}, arc={4}, amc={5}, debug={6}, iacc={7}, ct={8}, clubs={9}, drivingRangeConfig={10}, tournament_player={11}, send_position={12}, tournament_swings={13}, world_data={14}]",
                amac,
                ijc,
                iasc,
                aec,
                arc,
                amc,
                debug,
                iacc,
                ct,
                (clubs==null) ? string.Empty : clubs.ToString(","),
                drivingRangeConfig,
                tournament_player,
                send_position,
                tournament_swings,
                world_data
            );
        }

        /// <summary>
        /// Raw club values as sent by the server; converted to the float-based Braravex.SUG.Club
        /// for use in play.
        /// </summary>
        public class Club
        {
            public int id { get; set; }
            public string stringId { get; set; }
            public double minDistanceMeters { get; set; }
            public double optimalDistanceMeters { get; set; }
            public double maxDistanceMeters { get; set; }
            public double optimalPower { get; set; }
            public double maxPower { get; set; }
            public double minDeviation { get; set; }
            public double maxDeviation { get; set; }
        }

        /// <summary>
        /// Int and double properties take the JSON values as given; usedClubs holds club stringIds
        /// such as "PUTTER".
        /// </summary>
        public class DrivingRangeConfig
        {
            public int baseTargetRadiusMeters { get; set; }
            public int requiredBallCountPerHole { get; set; }
            public double minRadiusModifier { get; set; }
            public double maxRadiusModifier { get; set; }
            public double maxTargetSpread { get; set; }
            public IList<string> usedClubs { get; set; }

            public override string ToString()
            {
                return string.Format(
                    "[DrivingRangeConfig: baseTargetRadiusMeters={0}, requiredBallCountPerHole={1}, minRadiusModifier={2}, maxRadiusModifier={3}, maxTargetSpread={4}, usedClubs={5}]",
                    baseTargetRadiusMeters,
                    requiredBallCountPerHole,
                    minRadiusModifier,
                    maxRadiusModifier,
                    maxTargetSpread,
                    (usedClubs == null) ? string.Empty : usedClubs.ToString(",")
                );
            }
        }
    }
}
