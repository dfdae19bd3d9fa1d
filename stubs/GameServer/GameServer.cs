// Stand-in for the game's server (not the server): it holds its state in memory, starts from the
// seed in gamedata.json, and works out each answer from the request and what it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using P = netpackage.GlobalParamer;

namespace GameServerStandIn
{
    /// <summary>The seed and the rules; a test may change the hours, the allowance and the version.</summary>
    public class Seed
    {
        public ConfigData Config;
        public StartData Start;
        public int Faces;
        public List<SeedPlayer> Players;
        public int PlayFrom, PlayTo;
        public double DailyMinutes;
    }

    public class StartData
    {
        public int Gold, Diamond, Faceid;
        public List<MailData> Mails;
        public List<int> Achievements;
    }

    public class SeedPlayer : RoleBean
    {
        public string Openid;
        public List<int> Achievement;
        /// <summary>Sends each new player a friend request.</summary>
        public bool Asks;
    }

    class Refusal : Exception
    {
        public Refusal(string reason) : base(reason) { }
    }

    class Player
    {
        public RoleBean Role;
        public string OpenId;
        public List<int> Roles = new List<int>(), RoleSkins = new List<int>(), WeaponSkins = new List<int>(), Videos = new List<int>(),
            VideoAwards = new List<int>(), Achievements = new List<int>(), AchievementAwards = new List<int>(), Friends = new List<int>(), Praised = new List<int>();
        public Dictionary<int, int> Selected = new Dictionary<int, int>();
        public List<MailData> Mails = new List<MailData>();
        public DateTime PlayDay;
        public double PlayedSeconds;
    }

    class Apply
    {
        public int Id, Answer;
        public Player From, To;
    }

    class Call
    {
        public string[] Args;
        public JObject Body;

        public int Int(int index) => int.TryParse(Args[index], out int v) ? v : throw new Refusal("not a number: " + Args[index]);

        public string Str(string key) => (string)Body[key] ?? throw new Refusal("missing " + key);

        public int Int(string key) => Body[key]?.Type == JTokenType.Integer ? (int)Body[key] : throw new Refusal("missing " + key);
    }

    public class GameServer
    {
        public Seed Data;
        readonly List<Player> players = new List<Player>();
        readonly List<Apply> applies = new List<Apply>();
        readonly Dictionary<int, (Player player, DateTime start)> rounds = new Dictionary<int, (Player, DateTime)>();
        readonly List<(string method, string path, int argc, Func<Call, object> handle)> routes;
        readonly object gate = new object();
        int lastRound;
        HttpListener listener;

        public GameServer(string dataFile = null)
        {
            Data = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "gamedata.json")));
            foreach (SeedPlayer s in Data.Players)
            {
                Player p = NewPlayer(s.Openid, s.Nickname);
                RoleBean r = p.Role;
                r.Faceid = s.Faceid; r.Level = s.Level; r.Experience = s.Experience; r.Praisecount = s.Praisecount;
                r.Killcount = s.Killcount; r.Deathcount = s.Deathcount; r.Championcount = s.Championcount; r.Wincount = s.Wincount;
                r.Gamecount = s.Gamecount; r.Topthreecount = s.Topthreecount;
                if (!string.IsNullOrEmpty(s.Idnumber)) SetIdentity(p, s.Idnumber);
                p.Achievements = s.Achievement ?? p.Achievements;
            }
            routes = new List<(string, string, int, Func<Call, object>)>
            {
                ("GET", P.GETCONFIG, 0, c => Data.Config),
                ("POST", P.LOGIN, 0, Login),
                ("POST", P.REALNAME, 0, RealName),
                ("POST", P.CHANGENAME, 0, ChangeName),
                ("GET", P.CHANGEHEAD, 2, c => Change(c, p => p.Role.Faceid = c.Int(1) >= 0 && c.Int(1) < Data.Faces ? c.Int(1) : throw new Refusal("no such face"))),
                ("GET", P.GETFRIENDLIST, 1, c => Who(c.Args[0]).Friends.Select(ByDisplay).Select(FriendOf).ToList()),
                ("GET", P.SEARCHFRIEND, 2, c => FriendOf(ByDisplay(c.Int(1)))),
                ("GET", P.GETFRIENDINFO, 2, FriendInfo),
                ("GET", P.PARISEFRIEND, 3, Praise),
                ("GET", P.APPLYLIST, 1, c => applies.Where(a => a.To == Who(c.Args[0]))
                    .Select(a => new ApplyData { Id = a.Id, Nickname = a.From.Role.Nickname, Answer = a.Answer }).ToList()),
                ("GET", P.SENDAPPLY, 2, SendApply),
                ("GET", P.AGREEAPPLY, 3, Answer),
                ("GET", P.GETMAIL, 1, c => Who(c.Args[0]).Mails),
                ("GET", P.READMAIL, 2, c => Change(c, p => { MailData m = Mail(p, c.Int(1)); if (m.Readtimestamp == 0) m.Readtimestamp = Now(); })),
                ("GET", P.RECEIVEMAIL, 2, ReceiveMail),
                ("GET", P.GETROLEID, 1, c => Who(c.Args[0]).Roles),
                ("GET", P.GETROLESKIN, 2, c => Who(c.Args[0]).RoleSkins.Where(s => c.Int(1) == 0 || SkinsOf(RoleById(c.Int(1))).Contains(s)).ToList()),
                ("GET", P.UNLOCKROLE, 2, UnlockRole),
                ("GET", P.UNLOCKROLESKIN, 2, UnlockRoleSkin),
                ("POST", P.CHANGEROLE, 0, ChangeRole),
                ("GET", P.GETWEAPONID, 2, c => Who(c.Args[0]).WeaponSkins.Where(s => c.Int(1) == 0 || WeaponSkin(s).WeaponID == c.Int(1)).ToList()),
                ("GET", P.GETWEAPONSKIN, 1, c => Who(c.Args[0]).Selected.Select(s => new WeaponDefaultSkinData { Weaponid = s.Key, Weaponskinid = s.Value }).ToList()),
                ("POST", P.SETWEAPONSKIN, 0, SetWeaponSkin),
                ("GET", P.UNLOCKWEAPONSKIN, 2, UnlockWeaponSkin),
                ("GET", P.ALREADYVIDEO, 1, c => Who(c.Args[0]).Videos),
                ("POST", P.WATCHVIDEO, 0, WatchVideo),
                ("GET", P.VIDEOREWARD, 1, c => Who(c.Args[0]).VideoAwards),
                ("POST", P.VIDEOREWARD, 0, VideoReward),
                ("GET", P.STARTGAME, 1, StartGame),
                ("POST", P.ENDGAME, 0, EndGame),
                ("GET", P.GETACHIEVEMENT, 1, c => Who(c.Args[0]).Achievements),
                ("GET", P.GETACHIEVEMENTAWARD, 1, c => Who(c.Args[0]).AchievementAwards),
                ("POST", P.GETACHIEVEMENTAWARD, 0, AchievementAward),
            };
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply = Answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>The envelope: Code 0 with the Data, or a refusal's reason.</summary>
        string Answer(string method, string path, string body)
        {
            try
            {
                foreach (var route in routes)
                {
                    if (route.method != method || !(path + "/").StartsWith(route.path + "/")) continue;
                    string[] args = path.Substring(route.path.Length).Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                    if (args.Length != route.argc) continue;
                    var call = new Call { Args = args, Body = method == "POST" ? JObject.Parse(body) : null };
                    lock (gate) return JsonConvert.SerializeObject(new { Code = 0, Description = "", Data = route.handle(call) });
                }
                throw new Refusal("no such request: " + method + " " + path);
            }
            catch (Exception e) when (e is Refusal || e is JsonException)
            {
                return JsonConvert.SerializeObject(new { Code = 1, Description = e.Message });
            }
        }

        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        Player Who(string guid) => players.FirstOrDefault(p => p.Role.Guid == guid) ?? throw new Refusal("unknown player");

        Player ByDisplay(int displayid) => players.FirstOrDefault(p => p.Role.Displayid == displayid) ?? throw new Refusal("no such player");

        static FriendData FriendOf(Player p) => new FriendData { Displayid = p.Role.Displayid, Faceid = p.Role.Faceid, Nickname = p.Role.Nickname };

        object Change(Call c, Action<Player> change)
        {
            change(Who(c.Args[0]));
            return null;
        }

        RoleData RoleById(int id) => Data.Config.Roleinfo.FirstOrDefault(r => r.Id == id) ?? throw new Refusal("no such role");

        static List<int> SkinsOf(RoleData role) => role.Roleskinlist.Select(s => s.Id).ToList();

        WeaponSkinData WeaponSkin(int id) => Data.Config.Weaponinfo.SelectMany(w => w.Weaponskinlist).FirstOrDefault(s => s.Id == id) ?? throw new Refusal("no such weapon skin");

        static MailData Mail(Player p, int id) => p.Mails.FirstOrDefault(m => m.Id == id) ?? throw new Refusal("no such mail");

        static void Pay(Player p, int gold, int diamond)
        {
            if (p.Role.Gold < gold || p.Role.Diamond < diamond) throw new Refusal("too dear");
            p.Role.Gold -= gold;
            p.Role.Diamond -= diamond;
        }

        static void Own(List<int> owned, int id)
        {
            if (owned.Contains(id)) throw new Refusal("already owned");
            owned.Add(id);
        }

        static void Claim(Player p, List<int> claimed, int id, int gold, int diamond)
        {
            Own(claimed, id);
            p.Role.Gold += gold;
            p.Role.Diamond += diamond;
        }

        /// <summary>A new player gets the seed's start.</summary>
        Player NewPlayer(string openid, string nickname)
        {
            int displayid = 10001 + players.Count;
            var p = new Player { OpenId = openid };
            p.Role = new RoleBean
            {
                Guid = Guid.NewGuid().ToString("N"), Displayid = displayid, Nickname = string.IsNullOrEmpty(nickname) ? "玩家" + displayid : nickname,
                Gold = Data.Start.Gold, Diamond = Data.Start.Diamond, Faceid = Data.Start.Faceid,
            };
            foreach (RoleData role in Data.Config.Roleinfo.Where(r => r.UnlockStatus != 0))
            {
                p.Roles.Add(role.Id);
                p.RoleSkins.AddRange(role.Roleskinlist.Where((s, i) => i == 0 || s.Unlockstatus != 0).Select(s => s.Id));
            }
            p.Role.Roleid = p.Roles[0];
            p.Role.Roleskinid = p.RoleSkins[0];
            foreach (WeaponData weapon in Data.Config.Weaponinfo)
            {
                List<int> owned = weapon.Weaponskinlist.Where(s => s.Unlockstatus != 0).Select(s => s.Id).ToList();
                p.WeaponSkins.AddRange(owned);
                if (owned.Count > 0) p.Selected[weapon.Id] = owned[0];
            }
            p.Role.Weaponid = p.Selected.Keys.First();
            p.Role.Weaponskinid = p.Selected[p.Role.Weaponid];
            p.Mails = JsonConvert.DeserializeObject<List<MailData>>(JsonConvert.SerializeObject(Data.Start.Mails));
            p.Achievements = new List<int>(Data.Start.Achievements);
            players.Add(p);
            return p;
        }

        /// <summary>An 18-character number whose characters 7 to 14 are the birth date; minors are under 18 today.</summary>
        static void SetIdentity(Player p, string idnumber)
        {
            if (idnumber.Length != 18 || !DateTime.TryParseExact(idnumber.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birth)
                || birth > DateTime.Today)
                throw new Refusal("not a valid id number");
            p.Role.Idnumber = idnumber;
            p.Role.Isminor = birth.AddYears(18) > DateTime.Today ? 1 : 0;
        }

        /// <summary>1 outside the play hours, 2 once today's round time passes the allowance, for minors.</summary>
        int Forbid(Player p)
        {
            if (p.Role.Isminor == 0) return 0;
            int hour = DateTime.Now.Hour;
            if (hour < Data.PlayFrom || hour >= Data.PlayTo) return 1;
            return p.PlayDay == DateTime.Today && p.PlayedSeconds > Data.DailyMinutes * 60 ? 2 : 0;
        }

        object Login(Call c)
        {
            string openid = c.Str("openid");
            if (openid == "") throw new Refusal("no account");
            Player p = players.FirstOrDefault(x => x.OpenId == openid);
            if (p == null)
            {
                p = NewPlayer(openid, (string)c.Body["nickname"]);
                foreach (Player asker in players.Where(a => Data.Players.Any(s => s.Asks && s.Openid == a.OpenId)))
                    applies.Add(new Apply { Id = applies.Count + 1, From = asker, To = p });
            }
            p.Role.Isminorforbid = Forbid(p);
            return p.Role;
        }

        object RealName(Call c)
        {
            Player p = Who(c.Str("guid"));
            if (string.IsNullOrWhiteSpace(c.Str("name"))) throw new Refusal("no name");
            SetIdentity(p, c.Str("idnumber"));
            return null;
        }

        object ChangeName(Call c)
        {
            Player p = Who(c.Str("guid"));
            string name = c.Str("nickname").Trim();
            if (name == "" || name.Length > 12) throw new Refusal("a name has 1 to 12 characters");
            if (players.Any(x => x != p && x.Role.Nickname == name)) throw new Refusal("name taken");
            p.Role.Nickname = name;
            return null;
        }

        object FriendInfo(Call c)
        {
            Player asker = Who(c.Args[0]), p = ByDisplay(c.Int(1));
            RoleBean r = p.Role;
            return new FriendInfo
            {
                Displayid = r.Displayid, Faceid = r.Faceid, Nickname = r.Nickname, Level = r.Level, Experience = r.Experience,
                Killcount = r.Killcount, Deathcount = r.Deathcount, Championcount = r.Championcount, Topthreecount = r.Topthreecount,
                Wincount = r.Wincount, Gamecount = r.Gamecount, Praisecount = r.Praisecount,
                Ispraised = asker.Praised.Contains(r.Displayid) ? 1 : 0, Achievement = new List<int>(p.Achievements),
            };
        }

        object Praise(Call c)
        {
            Player asker = Who(c.Args[0]), p = ByDisplay(c.Int(1));
            if (p == asker) throw new Refusal("cannot praise oneself");
            Own(asker.Praised, p.Role.Displayid);
            p.Role.Praisecount += c.Int(2);
            return null;
        }

        object SendApply(Call c)
        {
            Player asker = Who(c.Args[0]), p = ByDisplay(c.Int(1));
            if (p == asker || asker.Friends.Contains(p.Role.Displayid)) throw new Refusal("already friends");
            if (applies.Any(a => a.From == asker && a.To == p && a.Answer == 0)) throw new Refusal("already asked");
            applies.Add(new Apply { Id = applies.Count + 1, From = asker, To = p });
            return null;
        }

        object Answer(Call c)
        {
            Player p = Who(c.Args[1]);
            Apply apply = applies.FirstOrDefault(a => a.Id == c.Int(0) && a.To == p && a.Answer == 0) ?? throw new Refusal("no open request");
            if (c.Int(2) != 1 && c.Int(2) != 2) throw new Refusal("answer 1 or 2");
            apply.Answer = c.Int(2);
            if (apply.Answer == 1)
            {
                if (!p.Friends.Contains(apply.From.Role.Displayid)) p.Friends.Add(apply.From.Role.Displayid);
                if (!apply.From.Friends.Contains(p.Role.Displayid)) apply.From.Friends.Add(p.Role.Displayid);
            }
            return null;
        }

        object ReceiveMail(Call c)
        {
            Player p = Who(c.Args[0]);
            MailData m = Mail(p, c.Int(1));
            if (m.Receivetimestamp != 0 || m.Gold == 0 && m.Diamond == 0) throw new Refusal("nothing to claim");
            m.Receivetimestamp = Now();
            p.Role.Gold += m.Gold;
            p.Role.Diamond += m.Diamond;
            return null;
        }

        object UnlockRole(Call c)
        {
            Player p = Who(c.Args[0]);
            RoleData role = RoleById(c.Int(1));
            if (p.Roles.Contains(role.Id)) throw new Refusal("already owned");
            Pay(p, role.UnlockGold, role.UnlockDiamond);
            p.Roles.Add(role.Id);
            if (!p.RoleSkins.Contains(role.Roleskinlist[0].Id)) p.RoleSkins.Add(role.Roleskinlist[0].Id);
            return null;
        }

        object UnlockRoleSkin(Call c)
        {
            Player p = Who(c.Args[0]);
            RoleData role = Data.Config.Roleinfo.FirstOrDefault(r => SkinsOf(r).Contains(c.Int(1))) ?? throw new Refusal("no such skin");
            RoleSkinData skin = role.Roleskinlist.First(s => s.Id == c.Int(1));
            if (!p.Roles.Contains(role.Id)) throw new Refusal("role not owned");
            if (p.RoleSkins.Contains(skin.Id)) throw new Refusal("already owned");
            Pay(p, skin.Unlockgold, skin.Unlockdiamond);
            p.RoleSkins.Add(skin.Id);
            return null;
        }

        object ChangeRole(Call c)
        {
            Player p = Who(c.Str("guid"));
            int role = c.Int("roleid"), skin = c.Int("roleskinid");
            if (!p.Roles.Contains(role) || !p.RoleSkins.Contains(skin) || !SkinsOf(RoleById(role)).Contains(skin)) throw new Refusal("not owned");
            p.Role.Roleid = role;
            p.Role.Roleskinid = skin;
            return null;
        }

        object SetWeaponSkin(Call c)
        {
            Player p = Who(c.Str("guid"));
            int weapon = c.Int("weaponid"), skin = c.Int("weaponskinid");
            if (!p.WeaponSkins.Contains(skin) || WeaponSkin(skin).WeaponID != weapon) throw new Refusal("not owned");
            p.Selected[weapon] = skin;
            p.Role.Weaponid = weapon;
            p.Role.Weaponskinid = skin;
            return null;
        }

        object UnlockWeaponSkin(Call c)
        {
            Player p = Who(c.Args[0]);
            WeaponSkinData skin = WeaponSkin(c.Int(1));
            if (p.WeaponSkins.Contains(skin.Id)) throw new Refusal("already owned");
            Pay(p, skin.Unlockgold, skin.Unlockdiamond);
            p.WeaponSkins.Add(skin.Id);
            return null;
        }

        object WatchVideo(Call c)
        {
            Player p = Who(c.Str("guid"));
            int id = c.Int("videoid");
            if (!Data.Config.Videoinfo.Any(v => v.Id == id)) throw new Refusal("no such video");
            if (!p.Videos.Contains(id)) p.Videos.Add(id);
            return null;
        }

        object VideoReward(Call c)
        {
            Player p = Who(c.Str("guid"));
            VideoAwardData award = Data.Config.Videoaward.FirstOrDefault(a => a.Id == c.Int("videoawardid")) ?? throw new Refusal("no such award");
            if (p.Videos.Count < award.Count) throw new Refusal("not enough videos watched");
            Claim(p, p.VideoAwards, award.Id, award.Gold, award.Diamond);
            return null;
        }

        object AchievementAward(Call c)
        {
            Player p = Who(c.Str("guid"));
            AchievementData achievement = Data.Config.Achievement.FirstOrDefault(a => a.Id == c.Int("achievementid")) ?? throw new Refusal("no such achievement");
            if (!p.Achievements.Contains(achievement.Id)) throw new Refusal("not earned");
            Claim(p, p.AchievementAwards, achievement.Id, achievement.Gold, achievement.Diamond);
            return null;
        }

        object StartGame(Call c)
        {
            int id = ++lastRound;
            rounds[id] = (Who(c.Args[0]), DateTime.Now);
            return new Dictionary<string, int> { { "roundid", id } };
        }

        /// <summary>The rank's award, levels gained by the table, the round counted and its time played.</summary>
        object EndGame(Call c)
        {
            Player p = Who(c.Str("guid"));
            if (!rounds.TryGetValue(c.Int("roundid"), out var round) || round.player != p) throw new Refusal("no such round");
            rounds.Remove(c.Int("roundid"));
            if (p.PlayDay != DateTime.Today) p.PlayedSeconds = 0;
            p.PlayDay = DateTime.Today;
            p.PlayedSeconds += (DateTime.Now - round.start).TotalSeconds;
            RoleBean r = p.Role;
            int rank = c.Int("rank");
            r.Gamecount++;
            r.Killcount += c.Int("killcount");
            if (rank == 1) r.Championcount++;
            if (rank <= 3) r.Topthreecount++;
            if (rank <= 10) r.Wincount++;
            RankAwardData award = Data.Config.Rankaward.FirstOrDefault(a => a.Rank == rank);
            if (award != null)
            {
                r.Experience += award.Experience;
                r.Gold += award.Gold;
                r.Diamond += award.Diamond;
            }
            List<int> table = Data.Config.Levelexperience;
            while (r.Level < table.Count - 1 && r.Experience >= table[r.Level])
            {
                r.Experience -= table[r.Level];
                r.Level++;
            }
            r.Isminorforbid = Forbid(p);
            return new GameData { Level = r.Level, Experience = r.Experience, Gold = r.Gold, Diamond = r.Diamond, Isminorforbid = r.Isminorforbid };
        }
    }
}
