// Stand-in for the game's server: answers the game's api/ endpoints over HTTP on 127.0.0.1, its players kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GameServerStandIn
{
    /// <summary>
    /// Serves the shipped world, registers devices, and keeps each player's data from registration on, answering
    /// with it. Of the transactions it applies only the currency changes, as the client takes its currencies from
    /// each batch's status. Each game start opens a new session (a cookie); a request with an older session's cookie
    /// is refused as coming from another device. Helpers, battle history and leaderboards come from its players.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        private const int UserNotFound = 901;
        private const int MultipleDevices = 669;
        private const int InvalidUserName = 409;
        private const int ValidationFailed = 418;

        private static readonly string[] Currencies = { "softMoney", "hardMoney", "pvpMoney" };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _world;
        private readonly JsonNode _worldData;
        private readonly string _worldVersion;
        private readonly string _newPlayer;
        private readonly List<Account> _accounts = new List<Account>();

        /// <summary>dataFolder holds the world and the player files; a new player starts as playerFile.</summary>
        public GameServer(int port, string dataFolder, string playerFile = "emptyPlayerJson")
        {
            _world = File.ReadAllText(Path.Combine(dataFolder, "worldJson.json"));
            _worldData = JsonNode.Parse(_world);
            _worldVersion = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(_world))).Substring(0, 12).ToLowerInvariant();
            _newPlayer = File.ReadAllText(Path.Combine(dataFolder, playerFile + ".json"));
            Address = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Address);
        }

        public string Address { get; }

        /// <summary>
        /// usage: Server PORT [PLAYER_FILE]: new players start as the shipped player file of that name (as the
        /// PLAYER_JSON_FILE setting names them), by default emptyPlayerJson. Runs until the process is ended.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Server PORT [PLAYER_FILE]");
                return 2;
            }
            GameServer server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "GameData"), args.Length > 1 ? args[1] : "emptyPlayerJson");
            server.Start();
            Console.WriteLine("Listening on " + server.Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            NameValueCollection form = request.QueryString;
            if (request.HttpMethod == "POST")
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
            }
            // The path after SERVER_ADDRESS and API_PREFIX: "api/NAME"; anything else is the connection test.
            string path = request.Url.AbsolutePath;
            int api = path.LastIndexOf("/api/", StringComparison.Ordinal);
            string endpoint = api < 0 ? null : path.Substring(api + 5);
            int status;
            string body;
            lock (_accounts)
            {
                (status, body) = endpoint == null ? (200, "ok") : Answer(endpoint, form, request.Cookies["session"]?.Value, context.Response);
            }
            Console.WriteLine(request.HttpMethod + " " + (endpoint == null ? path : "api/" + endpoint) + " uid=" + form["uid"] + " -> " + status);

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private (int, string) Answer(string endpoint, NameValueCollection form, string session, HttpListenerResponse response)
        {
            switch (endpoint)
            {
                case "authenticate":
                    // The token names the player; a device without one is new.
                    Account known = form["token"] == null ? null : _accounts.Find(a => a.Token == form["token"]);
                    return known == null ? Error(UserNotFound, "unknown device") : Ok(new JsonObject { ["userId"] = known.Id, ["name"] = known.Name });
                case "register":
                    Account created = new Account { Id = (_accounts.Count + 1).ToString(), Token = Guid.NewGuid().ToString("N"),
                        InstallTime = Now(), Data = JsonNode.Parse(_newPlayer).AsObject() };
                    created.Name = "Player" + created.Id;
                    _accounts.Add(created);
                    return Ok(new JsonObject { ["userId"] = created.Id, ["name"] = created.Name, ["token"] = created.Token });
                case "log":
                    foreach (JsonNode log in JsonNode.Parse(form["json"])["logs"].AsArray())
                    {
                        Console.WriteLine("log " + (string)log["level"] + ": " + (string)log["message"]);
                    }
                    return Ok(new JsonObject());
            }

            Account player = _accounts.Find(a => a.Id == form["uid"]);
            if (player == null)
            {
                return Error(404, "unknown user");
            }
            JsonObject data = player.Data;
            if (endpoint == "startgame")
            {
                player.Session = Guid.NewGuid().ToString("N");
                response.AppendHeader("Set-Cookie", "session=" + player.Session);
                return Ok(new JsonObject { ["serverTime"] = Now(), ["worldVersion"] = _worldVersion, ["installTime"] = player.InstallTime,
                    ["everSpentMoney"] = data["iap"]["purchased"].AsObject().Count > 0, ["tapjoyEverUsed"] = false,
                    ["playerData"] = data.DeepClone() });
            }
            if (session != null && session != player.Session)
            {
                return Error(MultipleDevices, "the game was started on another device");
            }

            switch (endpoint)
            {
                case "getWorld":
                    return (200, _world);
                case "getHelpers":
                    JsonArray helpers = new JsonArray();
                    foreach (Account other in _accounts.Where(a => a != player && MainCard(a.Data) != null).Take(int.Parse(form["count"])))
                    {
                        JsonNode otherPvp = other.Data["player"]["pvp"];
                        JsonNode card = MainCard(other.Data);
                        JsonNode cardClass = _worldData["cardClasses"].AsArray().First(c => (string)c["id"] == (string)Prototype(card)["cardClass"]);
                        helpers.Add(new JsonObject { ["name"] = other.Name,
                            ["level"] = LevelOf(_worldData["levels"], (int)other.Data["player"]["level"]["xp"]),
                            ["battles"] = (int)otherPvp["attackerWins"] + (int)otherPvp["attackerLosses"] + (int)otherPvp["defenderWins"] + (int)otherPvp["defenderLosses"],
                            ["trophies"] = (int)otherPvp["elo"], ["league"] = (string)otherPvp["league"],
                            ["card"] = new JsonObject { ["prototypeId"] = (string)card["prototypeId"], ["level"] = LevelOf(cardClass["levels"], (int)card["xp"]) } });
                    }
                    return Ok(new JsonObject { ["helpers"] = helpers });
                case "multiple":
                    return ProcessBatch(data, JsonNode.Parse(form["json"]));
                case "getBattlesHistory":
                    return Ok(new JsonObject { ["battlesHistory"] = data["battlesHistory"].DeepClone(), ["revengeHistory"] = data["revengeHistory"].DeepClone() });
                case "getLeagues":
                    // A league's board holds the players in it; "top_players" holds every player. Best ELO first.
                    string league = form["leagueId"];
                    List<Account> ranked = _accounts.Where(a => league == "top_players" || (string)a.Data["player"]["pvp"]["league"] == league)
                        .OrderByDescending(a => (int)a.Data["player"]["pvp"]["elo"]).ToList();
                    JsonArray leaders = new JsonArray();
                    for (int i = 0; i < ranked.Count; i++)
                    {
                        int previous;
                        ranked[i].Ranks.TryGetValue(league, out previous);
                        ranked[i].Ranks[league] = i + 1;
                        leaders.Add(new JsonObject { ["userId"] = ranked[i].Id, ["name"] = ranked[i].Name, ["rank"] = i + 1,
                            ["previousRank"] = previous, ["score"] = (int)ranked[i].Data["player"]["pvp"]["elo"] });
                    }
                    return Ok(new JsonObject { ["leaders"] = leaders });
                case "rename":
                    // Letters A-Z only (the rule the rename dialog shows), and no other player's name.
                    string name = form["name"] ?? string.Empty;
                    if (!Regex.IsMatch(name, "^[A-Za-z]+$") || _accounts.Exists(a => a != player && string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        return Error(InvalidUserName, "invalid name");
                    }
                    player.Name = name;
                    data["usernameChangeCount"] = (int)data["usernameChangeCount"] + 1;
                    return Ok(new JsonObject { ["name"] = name });
                case "linkExternalNetwork":
                    // An account already linked stays its first player's: the answer names that player, to switch to.
                    string linked;
                    Account owner = _accounts.Find(a => a.Links.TryGetValue(form["network"], out linked) && linked == form["id"]) ?? player;
                    owner.Links[form["network"]] = form["id"];
                    return Ok(new JsonObject { ["userId"] = owner.Id, ["name"] = owner.Name, ["token"] = owner.Token });
                case "unlinkExternalNetwork":
                    player.Links.Remove(form["network"]);
                    return Ok(new JsonObject { ["network"] = form["network"] });
                case "suspend":
                case "resume":
                    return Ok(new JsonObject());
                case "resources":
                    // The bundle list of a CDN: the stand-in hosts no bundles.
                    return Ok(new JsonArray());
                case "saveAll":
                    player.Data = JsonNode.Parse(form["json"])["data"].AsObject();
                    return Ok(new JsonObject());
            }
            return Error(404, "no endpoint " + endpoint);
        }

        /// <summary>
        /// Applies the batch's currency changes, refusing the batch (418, naming the action) if one would leave a
        /// currency below zero; every action is acknowledged with an empty result. The status is the player's.
        /// </summary>
        private (int, string) ProcessBatch(JsonObject data, JsonNode batch)
        {
            JsonNode currency = data["player"]["currency"];
            Dictionary<string, int> balance = Currencies.ToDictionary(c => c, c => (int)currency[c]);
            JsonArray results = new JsonArray();
            foreach (JsonNode action in batch["actions"].AsArray())
            {
                Console.WriteLine("  action " + (string)action["action"] + " aid=" + action["aid"]);
                foreach (JsonNode change in action["data"]["changes"].AsArray())
                {
                    string key = (string)change["change"];
                    string money = Currencies.FirstOrDefault(c => key.EndsWith(c, StringComparison.OrdinalIgnoreCase));
                    if (money == null)
                    {
                        continue;
                    }
                    balance[money] += (key.StartsWith("add", StringComparison.Ordinal) ? 1 : -1) * (int)change["data"]["delta"];
                    if (balance[money] < 0)
                    {
                        return (ValidationFailed, new JsonObject { ["aid"] = action["aid"].DeepClone(),
                            ["error"] = "not enough " + Regex.Replace(money, "([A-Z])", " $1").ToLowerInvariant() }.ToJsonString());
                    }
                }
                results.Add(new JsonObject { ["aid"] = action["aid"].DeepClone(), ["data"] = new JsonObject() });
            }
            foreach (string money in Currencies)
            {
                currency[money] = balance[money];
            }

            JsonNode pvp = data["player"]["pvp"];
            JsonNode energy = data["player"]["energy"];
            return Ok(new JsonObject
            {
                ["actions"] = results,
                ["status"] = new JsonObject { ["softMoney"] = balance["softMoney"], ["hardMoney"] = balance["hardMoney"],
                    ["pvpMoney"] = balance["pvpMoney"], ["currentEnergy"] = energy["current"].DeepClone(),
                    ["lastEnergyRefreshTimestamp"] = energy["lastEnergyRefreshTimestamp"].DeepClone(), ["elo"] = pvp["elo"].DeepClone(),
                    ["seasonWins"] = pvp["seasonWins"].DeepClone(), ["seasonLosses"] = pvp["seasonLosses"].DeepClone(),
                    ["battleHistoryLastTimestamp"] = pvp["battleHistoryLastTimestamp"].DeepClone() },
                ["messages"] = new JsonArray(),
                ["settings"] = new JsonObject { ["hash"] = "none" },
            });
        }

        /// <summary>The first card of the player's first squad, or null.</summary>
        private static JsonNode MainCard(JsonObject data)
        {
            JsonObject squads = data["squads"]["squads"].AsObject();
            string id = squads.Count == 0 ? null : (string)squads.First().Value["slots"][0];
            return id == null ? null : data["inventory"]["cards"]["cards"][id];
        }

        private JsonNode Prototype(JsonNode card)
        {
            return _worldData["cards"].AsArray().First(c => (string)c["id"] == (string)card["prototypeId"]);
        }

        /// <summary>The highest level of the list whose startXP the xp has reached.</summary>
        private static int LevelOf(JsonNode levels, int xp)
        {
            return levels.AsArray().Where(l => (int)l["startXP"] <= xp).Max(l => (int)l["level"]);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static (int, string) Ok(JsonNode reply)
        {
            return (200, reply.ToJsonString());
        }

        private static (int, string) Error(int status, string error)
        {
            return (status, new JsonObject { ["error"] = error }.ToJsonString());
        }

        private sealed class Account
        {
            public string Id;
            public string Name;
            public string Token;
            public string Session;
            public long InstallTime;
            public JsonObject Data;
            public readonly Dictionary<string, string> Links = new Dictionary<string, string>();
            public readonly Dictionary<string, int> Ranks = new Dictionary<string, int>();
        }
    }
}
