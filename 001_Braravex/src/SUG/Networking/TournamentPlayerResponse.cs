/*
 * DTO for one player's state in a tournament, filled by Newtonsoft through public setters and
 * parameterless constructors, with property names matching the JSON keys. The outer object carries
 * the result code and a debug flag; Data carries stats, score, positions, state, starting hole,
 * completed holes and inventory. ToString on Data joins the two lists with commas through the
 * extension from Braravex.Extensions.
 */
using System.Collections.Generic;
using Braravex.Engine.Map;
using Braravex.Extensions;
using Braravex.SUG.TM.Networking;
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    public class TournamentPlayerResponse
    {
        public TournamentPlayerResponse()
        {
        }


        /// <summary>
        /// Named r to match the short JSON key for the result code.
        /// </summary>
        public Response r
        {
            get;
            set;
        }

        public Data data
        {
            get;
            set;
        }

        /// <summary>
        /// Sits on the top level here, while WorldStateResponse keeps its debug flag inside
        /// debug_data.
        /// </summary>
        public bool is_debug { get; set; }

        public override string ToString()
        {
            return string.Format("[TournamentPlayerData: r={0}, data={1}, is_debug={2}]", r, data, is_debug);
        }

        public class Data
        {
            public Data()
            {
            }

            public LeaderboardEntryData stats { get; set; }

            public string response_name { get; set; }

            /// <summary>
            /// Each entry is a HoleId record holding an id and a ts value.
            /// </summary>
            public IList<HoleId> completed_holes { get; set; }

            public IList<ItemId> inventory { get; set; }

            public int score { get; set; }

            public GeoPoint ball_location { get; set; }

            public ServerPlayerState player_state { get; set; }

            public GeoPoint player_location { get; set; }

            public int starting_hole { get; set; }

            public override string ToString()
            {
                return
                    string.Format(
                        "[Data: stats={0}, response_name={1}, completed_holes={2}, inventory={3}, score={4}, ball_location={5}, player_state={6}, player_location={7}, starting_hole={8}]",
                        stats, response_name, completed_holes.ToString(","), inventory.ToString(","), score, ball_location, player_state, player_location, starting_hole);
            }

        }

        public class HoleId
        {
            public HoleId()
            {
            }

            public long id { get; set; }

            public long ts { get; set; }
        }

        public class ItemId
        {
            public ItemId()
            {
            }

            public long id { get; set; }

            public long t { get; set; }
        }
    }
}
