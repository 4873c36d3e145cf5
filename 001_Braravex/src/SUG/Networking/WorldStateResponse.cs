/*
 * DTO for a world snapshot, filled by Newtonsoft through setters: Data lists items, each with an
 * id, a t value and an lng/lat position, and players, each with an id and an lng/lat position,
 * while DebugData holds the response name, a debug flag and info text. The nested ToString methods
 * exist for logging.
 */
using System.Collections.Generic;
using Braravex.Extensions;

namespace Braravex.SUG.Networking
{
    public class WorldStateResponse
    {
        public WorldStateResponse()
        {

        }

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
        /// Null when the JSON has no debug_data key; string.Format then prints it as empty text.
        /// </summary>
        public DebugData debug_data { get; set; }

        public override string ToString()
        {
            return string.Format("[WorldStateResponse: r={0}, data={1}, debug_data={2}]", r, data, debug_data);
        }

        public class Item
        {
            public Item()
            {
            }

            public long id { get; set; }

            /// <summary>
            /// An int here, while ItemId in TournamentPlayerResponse holds its t as a long.
            /// </summary>
            public int t { get; set; }

            public double lng { get; set; }

            public double lat { get; set; }

            public override string ToString()
            {
                return string.Format("[Item: id={0}, t={1}, lng={2}, lat={3}]", id, t, lng, lat);
            }
        }



        public class Player
        {
            public Player()
            {

            }

            public long id { get; set; }

            public double lng { get; set; }

            public double lat { get; set; }

            public override string ToString()
            {
                return string.Format("[Player: id={0}, lng={1}, lat={2}]", id, lng, lat);
            }
        }

  

        public class Data
        {
            public Data()
            {
            }

            public IList<Item> items { get; set; }

            public IList<Player> players { get; set; }

            public override string ToString()
            {
                // A null list prints as the word null; otherwise its entries are joined with
                // commas by the Braravex.Extensions helper.
                return string.Format("[Data: items={0}, players={1}]", items == null ? "null" : items.ToString(","), players == null ? "null" : players.ToString(","));
            }
        }

        public class DebugData
        {
            public DebugData()
            {
            }

            public string response_name { get; set; }

            public bool is_debug { get; set; }

            public string info { get; set; }

            public override string ToString()
            {
                return string.Format("[DebugData: response_name={0}, is_debug={1}, info={2}]", response_name, is_debug, info);
            }
        }
    }
}
