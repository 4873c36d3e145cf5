// Stand-in for the game's servers (the game server's accounts, tournaments and play): not the real servers.
// Every answer is computed from what the game sent before and from tournaments.json; nothing is stored on disk.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandIn.Server
{
    /// <summary>An answer: its JSON text (made inside the game's lock) or the bytes of a picture.</summary>
    public record Reply(int Status, string Json, byte[] Bytes = null);

    /// <summary>GeoPoint's JSON shape: {"lng":..,"lat":..,"ts":..}.</summary>
    public record Geo(double lng, double lat, long ts);

    public record Hole(int id, string name, double lat, double lng, List<List<List<double>>> polygons);
    public record Boundary(List<List<List<double>>> polygons);
    public record Item(long id, int t, double lat, double lng);
    public record Club(int id, string stringId, double minDistanceMeters, double optimalDistanceMeters, double maxDistanceMeters,
        double optimalPower, double maxPower, double minDeviation, double maxDeviation);
    public record SwingRecord(long id, long pid, Geo[] coordinates);
    public record Rules(double startRadiusMeters, double collectRadiusMeters, double itemRadiusMeters, int swingsPerHole, int pageSize);

    public class Tournament
    {
        public int id { get; set; }
        public int city_id { get; set; }
        public string name { get; set; }
        public double startOffsetMinutes { get; set; }
        public double endOffsetMinutes { get; set; }
        public int final_hole { get; set; }
        public double north { get; set; }
        public double south { get; set; }
        public double east { get; set; }
        public double west { get; set; }
        public double init_lat { get; set; }
        public double init_lng { get; set; }
        public int init_zoom { get; set; }
        public List<Hole> holes { get; set; }
        public List<Boundary> boundaries { get; set; }
        public List<Item> items { get; set; }
        public long Start, End;
        public readonly List<Player> Players = new List<Player>();
        public readonly List<SwingRecord> Swings = new List<SwingRecord>();
    }

    public class Account
    {
        public int Id;
        public string Nickname, Email, Password, FbId, FbToken, FirstName, LastName, SessionKey;
        public Geo LastPosition;
    }

    /// <summary>A player's run through one tournament; State is the ServerPlayerState number.</summary>
    public class Player
    {
        public const int INIT = 0, FIRST_HOLE = 1, SWING = 2, COLLECT_BALL = 3, END = 4;
        public Account Account;
        public int State = FIRST_HOLE, StartingHole = -1, Hits, HoleHits, ExtraBalls, Score;
        public long Entered, Ended;
        public Geo Position, Ball, SwungFrom;
        public double DistanceKm;
        public readonly List<(long id, long ts)> Completed = new List<(long, long)>();
        public readonly List<Item> Inventory = new List<Item>();
        public readonly HashSet<long> Picked = new HashSet<long>();
    }

    public class Game
    {
        // Response enum of the game (SUG/Networking/Response.cs), sent as numbers.
        private const int INCORRECT_PARAMETERS = 1, FAILURE = 2, SUCCESS = 3, WRONG_KEY = 4, WRONG_METHOD = 5, NO_ACCOUNT = 6,
            FB_ACCOUNT = 7, REGULAR_ACCOUNT = 8, USERNAME_OR_EMAIL_TAKEN = 9, ACCOUNT_CREATED = 10, ACCOUNT_MERGED = 11,
            FACEBOOK_USER = 12, UNKNOWN_USER = 13;
        private const double EARTH_RADIUS_M = 6371000;
        // A blank 1x1 picture for the friends' profile pictures.
        private static readonly byte[] BLANK_PNG = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        private static readonly HashSet<string> TOURNAMENT_REQUESTS = new HashSet<string> { "enterTournament", "getTournamentPlayer",
            "sendPosition", "getWorldState", "getTournamentSwings", "sendSwing", "resetBall", "consumeItem", "getLeaderboard", "getLeaderboardFriends" };
        public static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly object gate = new object();
        private readonly Random random = new Random();
        private readonly List<Account> accounts = new List<Account>();
        private readonly List<Tournament> tournaments;
        private readonly List<Club> clubs;
        private readonly JsonObject config;
        private readonly Rules rules;
        private readonly List<List<string>> friendNames;
        private long swingCounter;

        public Game(string dataJson)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            JsonNode data = JsonNode.Parse(dataJson, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            rules = data["rules"].Deserialize<Rules>(options);
            config = data["config"].AsObject();
            clubs = config["clubs"].Deserialize<List<Club>>(options);
            friendNames = data["friends"]?.Deserialize<List<List<string>>>(options) ?? new List<List<string>>();
            tournaments = data["tournaments"].Deserialize<List<Tournament>>(options);
            long now = Now;
            foreach (var t in tournaments)
            {
                t.Start = now + (long)(t.startOffsetMinutes * 60000);
                t.End = now + (long)(t.endOffsetMinutes * 60000);
                t.boundaries ??= new List<Boundary>();
                t.items ??= new List<Item>();
            }
        }

        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        private static bool Running(Tournament t) => Now >= t.Start && Now <= t.End;

        public int RunningTournamentId()
        {
            lock (gate)
                return tournaments.Where(Running).Select(t => t.id).FirstOrDefault();
        }

        public bool AllTournamentsOver()
        {
            lock (gate)
                return tournaments.All(t => Now > t.End);
        }

        public Reply Handle(string path, Func<string, string> param)
        {
            lock (gate)
            {
                if (path.StartsWith("picture/"))
                    return new Reply(200, null, BLANK_PNG);
                switch (path)
                {
                    case "onAppStart": return Ok(OnAppStart());
                    case "register": return Ok(Register(param));
                    case "login": return Ok(Login(param));
                    case "isRegistered": return Ok(IsRegistered(param));
                    case "resetPassword": return Ok(ResetPassword(param));
                    case "getUser": return Ok(new { n = AccountById(param("pid"))?.Nickname });
                    case "getTournaments":
                        return Ok(tournaments.Select(t => new { t.id, t.city_id, t.name, timestamp_start = t.Start, timestamp_end = t.End }));
                    case "getTournamentInfo":
                        var info = TournamentOf(param);
                        return info == null ? new Reply(404, null) : Ok(TournamentInfo(info));
                }
                if (!TOURNAMENT_REQUESTS.Contains(path) && path != "getFriends")
                    return NotFound();
                // getTournamentSwings and getLeaderboard send no pid; getTournamentPlayer and getWorldState the pid alone.
                Account account = null;
                if (path != "getTournamentSwings" && path != "getLeaderboard")
                {
                    account = AccountById(param("pid"));
                    bool keySent = path != "getTournamentPlayer" && path != "getWorldState";
                    if (account == null || keySent && (account.SessionKey == null || param("psk") != account.SessionKey))
                        return Ok(new { r = WRONG_KEY });
                }
                if (path == "getFriends")
                    return Ok(new { r = SUCCESS, data = new { friends = FriendsOf(account).Select(Friend) }, debug_data = Debug(path) });
                Tournament t = TournamentOf(param);
                if (t == null)
                    return Ok(new { r = INCORRECT_PARAMETERS });
                Player player = t.Players.FirstOrDefault(p => p.Account == account);
                if (player != null)
                    Advance(t, player);
                switch (path)
                {
                    case "enterTournament": return Ok(new { r = Running(t) && Enter(t, account) != null ? SUCCESS : FAILURE });
                    case "getTournamentPlayer": return Ok(new { r = SUCCESS, is_debug = false, data = PlayerData(t, player, account) });
                    case "sendPosition": return Ok(new { r = SendPosition(t, player ?? Enter(t, account), param) });
                    case "getWorldState": return Ok(WorldState(t, player, account, param));
                    case "getTournamentSwings": return Ok(TournamentSwings(t, param));
                    case "sendSwing": return Ok(SendSwing(t, player, param));
                    case "resetBall": return Ok(new { r = ResetBall(t, player) });
                    case "consumeItem": return Ok(ConsumeItem(player, param));
                    case "getLeaderboard": return Ok(Leaderboard(t, param, p => true));
                    case "getLeaderboardFriends":
                        var circle = FriendsOf(account).Append(account).ToList();
                        return Ok(Leaderboard(t, param, p => circle.Contains(p.Account)));
                }
                return NotFound();
            }
        }

        private static Reply NotFound() => new Reply(404, JsonSerializer.Serialize(new { r = WRONG_METHOD }, Output));

        private static Reply Ok(object body) => new Reply(200, JsonSerializer.Serialize(body, Output));

        private static object Debug(string name) => new { response_name = name, is_debug = false, info = string.Empty };

        // ---- accounts ----

        private object OnAppStart()
        {
            var answer = config.DeepClone().AsObject();
            answer["ct"] = Now;
            return answer;
        }

        private object Register(Func<string, string> param)
        {
            string nickname = param("nickname"), email = param("email"), password = param("password"), fbId = param("fb_id");
            if (Empty(nickname) || Empty(email) || Empty(password) && Empty(fbId))
                return new { r = INCORRECT_PARAMETERS, id = -1 };
            Account byEmail = AccountByEmail(email);
            if (!Empty(fbId) && byEmail != null && byEmail.FbId == null)
            {
                // A Facebook sign-up with the e-mail of a password account joins the two.
                byEmail.FbId = fbId;
                byEmail.FbToken = param("fb_token");
                return new { r = ACCOUNT_MERGED, id = byEmail.Id };
            }
            if (byEmail != null || accounts.Any(a => Same(a.Nickname, nickname) || !Empty(fbId) && a.FbId == fbId))
                return new { r = USERNAME_OR_EMAIL_TAKEN, id = -1 };
            var account = new Account
            {
                Id = accounts.Count + 1, Nickname = nickname, Email = email, Password = Empty(password) ? null : password,
                FbId = Empty(fbId) ? null : fbId, FbToken = param("fb_token"), FirstName = param("firstname"), LastName = param("lastname")
            };
            accounts.Add(account);
            return new { r = ACCOUNT_CREATED, id = account.Id };
        }

        private object Login(Func<string, string> param)
        {
            string email = param("email"), fbId = param("fb_id");
            Account account;
            if (!Empty(fbId))
            {
                account = accounts.FirstOrDefault(a => a.FbId == fbId);
                if (account == null || Empty(param("fb_token")))
                    return LoginFailure(FAILURE);
                account.FbToken = param("fb_token");
            }
            else if (!Empty(email))
            {
                account = AccountByEmail(email);
                if (account != null && account.Password == null)
                    return LoginFailure(FB_ACCOUNT);
                if (account == null || account.Password != param("password"))
                    return LoginFailure(FAILURE);
            }
            else
                return LoginFailure(INCORRECT_PARAMETERS);
            account.SessionKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            return new { r = SUCCESS, id = account.Id, session_key = account.SessionKey, error = (string)null, name = account.Nickname };
        }

        private static object LoginFailure(int r) =>
            new { r, id = -1, session_key = (string)null, error = r == FB_ACCOUNT ? "facebook account" : "wrong e-mail or password", name = (string)null };

        private object IsRegistered(Func<string, string> param)
        {
            string fbId = param("fb_id");
            Account byEmail = AccountByEmail(param("email"));
            if (!Empty(fbId) && accounts.Any(a => a.FbId == fbId) || byEmail != null && byEmail.FbId != null)
                return new { r = FB_ACCOUNT };
            return new { r = byEmail != null ? REGULAR_ACCOUNT : NO_ACCOUNT };
        }

        private object ResetPassword(Func<string, string> param)
        {
            string email = param("email");
            if (Empty(email))
                return new { r = INCORRECT_PARAMETERS };
            Account account = AccountByEmail(email);
            if (account == null)
                return new { r = UNKNOWN_USER };
            if (account.Password == null)
                return new { r = FACEBOOK_USER };
            Console.WriteLine("resetPassword: a reset mail to {0} (language {1}) would be sent here", email, param("language"));
            return new { r = SUCCESS };
        }

        private Account AccountById(string pid) => accounts.FirstOrDefault(a => a.Id.ToString() == pid);

        private Account AccountByEmail(string email) => Empty(email) ? null : accounts.FirstOrDefault(a => Same(a.Email, email));

        /// <summary>Friends are the pairs of nicknames that tournaments.json declares; nothing in the game adds one.</summary>
        private IEnumerable<Account> FriendsOf(Account account) =>
            accounts.Where(a => a != account && friendNames.Any(pair => pair.Any(n => Same(n, a.Nickname)) && pair.Any(n => Same(n, account.Nickname))));

        private static object Friend(Account a) => new
        {
            id = a.Id, name = a.Nickname, lat = a.LastPosition?.lat ?? 0, lng = a.LastPosition?.lng ?? 0,
            f = a.FirstName, l = a.LastName, url = "picture/" + a.Id + ".png"
        };

        private static bool Empty(string s) => string.IsNullOrEmpty(s);

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        // ---- tournaments ----

        private Tournament TournamentOf(Func<string, string> param) => tournaments.FirstOrDefault(t => t.id.ToString() == param("tid"));

        private static object TournamentInfo(Tournament t) => new
        {
            t.id, t.city_id, t.name, t.final_hole, t.north, t.south, t.east, t.west, t.init_lat, t.init_lng, t.init_zoom,
            timestamp_start = t.Start, timestamp_end = t.End, t.holes, boundaries = t.boundaries
        };

        /// <summary>Entering is open while the tournament runs; entering again keeps the player's run.</summary>
        private Player Enter(Tournament t, Account account)
        {
            Player player = t.Players.FirstOrDefault(p => p.Account == account);
            if (player == null && Running(t))
                t.Players.Add(player = new Player { Account = account, Entered = Now });
            return player;
        }

        private int SwingsLeft(Tournament t, Player p) => rules.swingsPerHole * Math.Max(1, t.holes.Count - 1) + p.ExtraBalls - p.Hits;

        private bool HoleOpen(Tournament t, Player p, Hole h) =>
            p.Completed.All(c => c.id != h.id) && (h.id != t.final_hole || p.Completed.Count == t.holes.Count - 1);

        /// <summary>
        /// The player's state follows the game's machine: FIRST_HOLE until the player stands at a starting hole (any hole but the
        /// final one; it counts as done and the ball lies there), SWING while holding the ball, COLLECT_BALL after a swing until
        /// the player reaches the ball, END when every hole is done or the swings are used up with no extra ball left to pick up.
        /// </summary>
        private void Advance(Tournament t, Player p)
        {
            if (p.State == Player.FIRST_HOLE && p.Position != null)
            {
                Hole start = t.holes.Where(h => h.id != t.final_hole)
                    .FirstOrDefault(h => Distance(p.Position, h.lat, h.lng) <= rules.startRadiusMeters || Inside(p.Position, h.polygons));
                if (start != null)
                {
                    p.StartingHole = start.id;
                    p.Completed.Add((start.id, Now));
                    p.Ball = p.Position;
                    p.State = Player.SWING;
                }
            }
            if (p.State == Player.COLLECT_BALL && p.Position != null && Distance(p.Position, p.Ball.lat, p.Ball.lng) <= rules.collectRadiusMeters)
                p.State = Player.SWING;
            bool extraBallLeft = p.Inventory.Any(i => i.t == 0) || t.items.Any(i => i.t == 0 && !p.Picked.Contains(i.id));
            if (p.State != Player.END && p.State != Player.FIRST_HOLE && (p.Completed.Count == t.holes.Count || SwingsLeft(t, p) <= 0 && !extraBallLeft))
            {
                p.State = Player.END;
                p.Ended = Now;
            }
        }

        private int SendPosition(Tournament t, Player p, Func<string, string> param)
        {
            if (p == null || !Running(t))
                return FAILURE;
            double? lat = Number(param("lat")), lng = Number(param("lng"));
            if (lat == null || lng == null)
                return INCORRECT_PARAMETERS;
            long ts = (long)(Number(param("ts")) ?? Now);
            p.Position = p.Account.LastPosition = new Geo(lng.Value, lat.Value, ts > 0 ? ts : Now);
            foreach (Item item in t.items.Where(i => !p.Picked.Contains(i.id) && Distance(p.Position, i.lat, i.lng) <= rules.itemRadiusMeters))
            {
                p.Picked.Add(item.id);
                p.Inventory.Add(item);
            }
            Advance(t, p);
            return SUCCESS;
        }

        private object PlayerData(Tournament t, Player p, Account account)
        {
            return new
            {
                stats = Stats(t, p, account),
                response_name = "getTournamentPlayer",
                completed_holes = p == null ? new object[0] : p.Completed.Select(c => (object)new { c.id, c.ts }).ToArray(),
                inventory = p == null ? new object[0] : p.Inventory.Select(i => (object)new { i.id, i.t }).ToArray(),
                score = p?.Score ?? 0,
                ball_location = p?.Ball,
                player_state = p?.State ?? Player.INIT,
                player_location = p?.Position,
                starting_hole = p?.StartingHole ?? -1
            };
        }

        /// <summary>
        /// LeaderboardEntryData: ahc available swings (per hole to play, plus extra balls), hic swings used, chc completed holes,
        /// ahh swings per hole completed by a hit, tod ball distance in km, tip seconds played, rank in the tournament.
        /// </summary>
        private object Stats(Tournament t, Player p, Account account)
        {
            if (p == null)
                return new { name = account.Nickname, ahh = 0.0, hic = 0, tod = 0.0, rank = 0, tip = 0L, id = account.Id, ahc = 0, chc = 0 };
            int holesHit = p.Completed.Count - (p.StartingHole >= 0 ? 1 : 0);
            return new
            {
                name = p.Account.Nickname,
                ahh = holesHit > 0 ? Math.Round((double)p.Hits / holesHit, 2) : 0,
                hic = p.Hits,
                tod = Math.Round(p.DistanceKm, 3),
                rank = Ranked(t).IndexOf(p) + 1,
                tip = ((p.State == Player.END ? p.Ended : Now) - p.Entered) / 1000,
                id = p.Account.Id,
                ahc = p.Hits + SwingsLeft(t, p),
                chc = p.Completed.Count
            };
        }

        private static List<Player> Ranked(Tournament t) =>
            t.Players.OrderByDescending(p => p.Completed.Count).ThenBy(p => p.Hits).ThenBy(p => (p.State == Player.END ? p.Ended : Now) - p.Entered).ToList();

        private object Leaderboard(Tournament t, Func<string, string> param, Func<Player, bool> shown)
        {
            int page = (int)(Number(param("page")) ?? 0);
            var rows = Ranked(t).Where(shown).ToList();
            return new
            {
                r = SUCCESS,
                data = new
                {
                    leaderboard = rows.Skip(page * rules.pageSize).Take(rules.pageSize).Select(p => Stats(t, p, p.Account)),
                    hoc = t.holes.Count,
                    page_count = Math.Max(1, (rows.Count + rules.pageSize - 1) / rules.pageSize)
                }
            };
        }

        /// <summary>The items this player has not picked up and the other players, inside the sent map view.</summary>
        private object WorldState(Tournament t, Player p, Account account, Func<string, string> param)
        {
            double? north = Number(param("north")), south = Number(param("south")), east = Number(param("east")), west = Number(param("west"));
            if (north == null || south == null || east == null || west == null)
                return new { r = INCORRECT_PARAMETERS };
            bool InView(double lat, double lng) =>
                lat <= Math.Max(north.Value, south.Value) && lat >= Math.Min(north.Value, south.Value) &&
                lng <= Math.Max(east.Value, west.Value) && lng >= Math.Min(east.Value, west.Value);
            return new
            {
                r = SUCCESS,
                data = new
                {
                    items = t.items.Where(i => (p == null || !p.Picked.Contains(i.id)) && InView(i.lat, i.lng)),
                    players = t.Players.Where(o => o.Account != account && o.Position != null && InView(o.Position.lat, o.Position.lng))
                        .Select(o => new { id = o.Account.Id, o.Position.lng, o.Position.lat })
                },
                debug_data = Debug("getWorldState")
            };
        }

        /// <summary>The latest swings of the tournament, newest first; pid_filter -1 means every player.</summary>
        private object TournamentSwings(Tournament t, Func<string, string> param)
        {
            int count = (int)(Number(param("count")) ?? 10);
            long filter = (long)(Number(param("pid_filter")) ?? -1);
            var swings = t.Swings.Where(s => filter < 0 || s.pid == filter).Reverse().Take(Math.Max(0, count));
            return new { r = SUCCESS, data = new { swing_results = swings }, debug_data = Debug("getTournamentSwings") };
        }

        /// <summary>
        /// The swing starts at the player's ball (the form carries no start point) along the sent bearing. Its length follows
        /// the club and the power of the sent samples as the game's own evaluators reckon it (power: the strongest axis'
        /// top-five mean / 5; distance and deviation by normalized power; the quality is not known here and counts as full).
        /// A hit is a landing inside an open hole's polygon (the final hole opens when all others are done); a landing
        /// outside the boundaries loses the ball, which goes back to where it was struck.
        /// </summary>
        private object SendSwing(Tournament t, Player p, Func<string, string> param)
        {
            if (p == null || !Running(t) || p.State != Player.SWING || SwingsLeft(t, p) <= 0)
                return new { r = FAILURE, data = (object)null };
            double? bearing = Number(param("bearing")), clubId = Number(param("club"));
            Club club = clubs.FirstOrDefault(c => c.id == clubId);
            if (bearing == null || club == null)
                return new { r = INCORRECT_PARAMETERS, data = (object)null };

            double rawPower = RawPower(param("json"));
            double maxNormalized = club.maxPower / club.optimalPower;
            double normalized = Math.Min(rawPower, club.maxPower) / club.optimalPower;
            double overshoot = maxNormalized > 1 ? Math.Max(0, normalized - 1) / (maxNormalized - 1) : 0;
            double distance = normalized <= 1
                ? Lerp(club.minDistanceMeters, club.optimalDistanceMeters, normalized)
                : Lerp(club.optimalDistanceMeters, club.maxDistanceMeters, overshoot);
            double deviation = club.minDeviation + overshoot / 2 * (club.maxDeviation - club.minDeviation);
            double direction = ((bearing.Value + (0.5 - random.NextDouble()) * deviation) % 360 + 360) % 360;

            long now = Now;
            Geo start = p.Ball with { ts = now };
            Geo landing = Translate(start, distance, direction) with { ts = now + (long)Math.Max(distance * 17.5, 2000) };
            p.Hits++;
            p.HoleHits++;
            p.DistanceKm += distance / 1000;
            Hole hit = t.holes.FirstOrDefault(h => HoleOpen(t, p, h) && Inside(landing, h.polygons));
            bool lost = hit == null && t.boundaries.Count > 0 && !t.boundaries.Any(b => Inside(landing, b.polygons));
            int holeHits = p.HoleHits;
            if (hit != null)
            {
                p.Completed.Add((hit.id, now));
                p.HoleHits = 0;
            }
            p.Ball = lost ? start : landing;
            p.SwungFrom = hit == null && !lost ? start : null;
            p.State = Player.COLLECT_BALL;
            Advance(t, p);

            var coordinates = new[] { start, landing };
            t.Swings.Add(new SwingRecord(++swingCounter, p.Account.Id, coordinates));
            return new
            {
                r = SUCCESS,
                data = new
                {
                    swing_result = new { coordinates, hit_target = hit != null, lost_ball = lost, hole_name = hit?.name, hit_count = holeHits },
                    response_name = "sendSwing"
                }
            };
        }

        /// <summary>Puts the ball back where the last swing was struck from, while the player is going to it.</summary>
        private int ResetBall(Tournament t, Player p)
        {
            if (p == null || p.State != Player.COLLECT_BALL || p.SwungFrom == null)
                return FAILURE;
            p.Ball = p.SwungFrom;
            p.SwungFrom = null;
            Advance(t, p);
            return SUCCESS;
        }

        /// <summary>Picked-up items are consumed once: an extra ball (t 0) adds a swing, a smart (t 1) adds to the score.</summary>
        private object ConsumeItem(Player p, Func<string, string> param)
        {
            Item item = p?.Inventory.FirstOrDefault(i => i.id.ToString() == param("iid"));
            if (item == null)
                return new { r = FAILURE, data = (object)null };
            p.Inventory.Remove(item);
            if (item.t == 0)
                p.ExtraBalls++;
            else
                p.Score++;
            return new { r = SUCCESS, data = (object)new { item.id, item.t } };
        }

        // ---- numbers and geometry ----

        /// <summary>Numbers come with a decimal point, whatever the device's culture.</summary>
        private static double? Number(string s) =>
            double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && double.IsFinite(d) ? d : null;

        private static double Lerp(double a, double b, double t) => a + (b - a) * Math.Clamp(t, 0, 1);

        /// <summary>The sent samples, a list of {X,Y,Z,gX,gY,gZ} or a swing object holding them under "samples".</summary>
        private static double RawPower(string json)
        {
            JsonNode node;
            try { node = JsonNode.Parse(json ?? "null"); }
            catch (JsonException) { return 0; }
            JsonArray samples = node as JsonArray ?? (node as JsonObject)?["samples"] as JsonArray;
            if (samples == null || samples.Count == 0)
                return 0;
            double Top(string axis) => samples.Select(s => Math.Abs((double?)s?[axis] ?? 0)).OrderByDescending(v => v).Take(5).Average();
            return Math.Max(Top("X"), Math.Max(Top("Y"), Top("Z"))) / 5;
        }

        private static double Rad(double degrees) => degrees * Math.PI / 180;

        private static double Distance(Geo a, double lat, double lng)
        {
            double dLat = Rad(lat - a.lat), dLng = Rad(lng - a.lng);
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(a.lat)) * Math.Cos(Rad(lat)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * EARTH_RADIUS_M * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
        }

        private static Geo Translate(Geo from, double meters, double bearingDegrees)
        {
            double angle = meters / EARTH_RADIUS_M, bearing = Rad(bearingDegrees), lat1 = Rad(from.lat);
            double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(angle) + Math.Cos(lat1) * Math.Sin(angle) * Math.Cos(bearing));
            double lng2 = Rad(from.lng) + Math.Atan2(Math.Sin(bearing) * Math.Sin(angle) * Math.Cos(lat1), Math.Cos(angle) - Math.Sin(lat1) * Math.Sin(lat2));
            return new Geo(lng2 * 180 / Math.PI, lat2 * 180 / Math.PI, from.ts);
        }

        /// <summary>Ray casting over polygons of [lat, lng] pairs.</summary>
        private static bool Inside(Geo point, List<List<List<double>>> polygons)
        {
            foreach (var polygon in polygons)
            {
                bool inside = false;
                for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
                {
                    double yi = polygon[i][0], xi = polygon[i][1], yj = polygon[j][0], xj = polygon[j][1];
                    if ((yi > point.lat) != (yj > point.lat) && point.lng < (xj - xi) * (point.lat - yi) / (yj - yi) + xi)
                        inside = !inside;
                }
                if (inside)
                    return true;
            }
            return false;
        }
    }
}
