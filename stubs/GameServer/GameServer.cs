// Stand-in for the game's web server: accounts, profiles, shared tables, texts and skins over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

public class GameServer
{
    static readonly string[] Stats = { "vie", "chakra", "vitesse", "force" };
    static readonly string[] Skills = { "bouleElementaire", "doubleSaut", "bouclierElementaire", "marcherMur", "deflagrationElementaire", "kusanagi", "acierRenforce", "chakraVie", "resistanceExplosion", "phoenix", "kamiKagutsuchi", "transformationAqueuse", "vague", "kamiSusanoo", "changerObjet", "pieux", "kamiSarutahiko", "multishoot", "teleportation", "kamiRaijin", "invisibleman", "tornade", "kamiFujin" };
    static readonly string[] SkinFields = { "masque", "costume", "couleurCostume", "detailCostume", "couleurMasque", "detailMasque" };
    static readonly string[] AccountCalls = { "saveClasse", "saveLevels", "saveSkins", "updateGrade", "friendsPollList", "addToFriends", "saveExp", "saveMission", "saveAccomplissement", "updateLobby", "deleteFromLobby" };

    readonly object gate = new object();
    HttpListener listener;
    string dataDir;
    XmlDocument accounts, tables, skins;
    Dictionary<string, string> settings;
    readonly Dictionary<string, XmlElement> sessions = new Dictionary<string, XmlElement>();
    readonly Dictionary<string, (int owner, int[] ids)> lobby = new Dictionary<string, (int, int[])>();
    DateTime started;
    int nextGuest = 1000;

    public void Start(int port, string dataDir)
    {
        this.dataDir = dataDir;
        accounts = Load("accounts.xml");
        tables = Load("tables.xml");
        skins = Load("skins.xml");
        settings = File.ReadAllLines(Path.Combine(dataDir, "server.txt")).Where(l => l.Contains('='))
            .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        started = Second(DateTime.Now);
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Loop);
    }

    public void Stop()
    {
        listener?.Close();
        listener = null;
    }

    XmlDocument Load(string name)
    {
        XmlDocument d = new XmlDocument();
        d.Load(Path.Combine(dataDir, name));
        return d;
    }

    async Task Loop()
    {
        HttpListener l = listener;
        while (l.IsListening)
        {
            HttpListenerContext c;
            try { c = await l.GetContextAsync(); } catch (Exception) { return; }
            _ = Task.Run(() => Handle(c));
        }
    }

    void Handle(HttpListenerContext c)
    {
        byte[] body;
        string type = "text/plain; charset=utf-8";
        int status = 200;
        string sid = c.Request.Headers["X-Session"];
        try
        {
            Dictionary<string, string> f = ReadForm(c.Request);
            string[] path = c.Request.Url.AbsolutePath.Trim('/').Split('/');
            string text;
            lock (gate)
            {
                XmlElement me = sid != null && sessions.TryGetValue(sid, out XmlElement a) ? a : null;
                if (me == null) sid = null;
                switch (path[0])
                {
                    case "login": text = Login(f, ref sid, me, "http://" + c.Request.Url.Authority); type = "text/xml; charset=utf-8"; break;
                    case "stal": text = settings["stal"]; break;
                    case "version": text = settings["version"]; break;
                    case "texts": text = Texts(path.Length > 1 ? Uri.UnescapeDataString(path[1]) : ""); break;
                    case "skins": text = skins.OuterXml; type = "text/xml; charset=utf-8"; break;
                    case "spawnSpecial": text = SpawnSpecial(); break;
                    case "checkPlayer": text = CheckPlayer(path.Length > 1 ? path[1] : ""); break;
                    case "avatar":
                    case "skin":
                        bool found = path[0] == "avatar" ? path.Length == 2 && int.TryParse(Path.GetFileNameWithoutExtension(path[1]), out int id) && ById(id) != null : SkinExists(path.Skip(1).ToArray());
                        if (!found) throw new KeyNotFoundException();
                        text = null;
                        break;
                    default:
                        if (!AccountCalls.Contains(path[0])) throw new KeyNotFoundException();
                        text = me == null ? "0" : Account(path[0], f, me);
                        break;
                }
            }
            if (text == null)
            {
                body = File.ReadAllBytes(Path.Combine(dataDir, path[0] + ".png"));
                type = "image/png";
            }
            else
                body = Encoding.UTF8.GetBytes(text);
        }
        catch (KeyNotFoundException)
        {
            status = 404;
            body = Encoding.UTF8.GetBytes("unknown call");
        }
        catch (Exception e)
        {
            status = 500;
            body = Encoding.UTF8.GetBytes(e.Message);
        }
        try
        {
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            if (sid != null) c.Response.Headers["X-Session"] = sid;
            c.Response.ContentLength64 = body.Length;
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
        catch (Exception) { }
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest r)
    {
        Dictionary<string, string> f = new Dictionary<string, string>();
        foreach (string k in r.QueryString.AllKeys)
            if (k != null) f[k] = r.QueryString[k];
        if (!r.HasEntityBody) return f;
        string raw;
        using (StreamReader s = new StreamReader(r.InputStream, Encoding.UTF8)) raw = s.ReadToEnd();
        string ct = r.ContentType ?? "";
        if (ct.StartsWith("multipart/form-data"))
        {
            string boundary = "--" + ct.Substring(ct.IndexOf("boundary=") + 9).Trim('"');
            foreach (string part in raw.Split(boundary))
            {
                int n = part.IndexOf("name=");
                int b = part.IndexOf("\r\n\r\n");
                if (n < 0 || b < 0) continue;
                string name = part.Substring(n + 5).Split(';', '\r')[0].Trim('"');
                f[name] = part.Substring(b + 4).TrimEnd('\r', '\n');
            }
        }
        else
        {
            foreach (string pair in raw.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                f[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
        }
        return f;
    }

    IEnumerable<XmlElement> All => accounts.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "account");

    XmlElement ById(int id) => All.FirstOrDefault(a => a.GetAttribute("id") == id.ToString());

    XmlElement ByLogin(string login) => All.FirstOrDefault(a => string.Equals(a.GetAttribute("login"), login, StringComparison.OrdinalIgnoreCase));

    static int Int(XmlElement e, string name) => int.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);

    XmlElement Table(string name) => (XmlElement)tables.GetElementsByTagName(name)[0];

    string Login(Dictionary<string, string> f, ref string sid, XmlElement me, string site)
    {
        string login = f.GetValueOrDefault("login", ""), password = f.GetValueOrDefault("password", "");
        XmlElement a = null;
        if (f.GetValueOrDefault("visiteur") == "1")
        {
            a = (XmlElement)accounts.DocumentElement["guest"].CloneNode(true);
            a = (XmlElement)accounts.DocumentElement.AppendChild(Rename(a, "account"));
            a.SetAttribute("id", (nextGuest++).ToString());
            a.SetAttribute("login", a.GetAttribute("login") + a.GetAttribute("id"));
        }
        else if (login == "" && password == "")
            a = me;
        else
        {
            a = ByLogin(login);
            if (a != null && a.GetAttribute("password") != password) a = null;
        }
        XmlDocument r = new XmlDocument();
        XmlElement root = r.CreateElement("r");
        r.AppendChild(root);
        root.AppendChild(r.CreateElement("retour")).InnerText = a == null ? "0" : "1";
        XmlElement friends = r.CreateElement("friends");
        if (a != null)
        {
            if (a != me)
            {
                sid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                sessions[sid] = a;
            }
            XmlElement l = (XmlElement)root.AppendChild(r.CreateElement("login"));
            l.InnerText = a.GetAttribute("login");
            l.SetAttribute("avatar", site + "/avatar/" + a.GetAttribute("id") + ".png");
            l.SetAttribute("id", a.GetAttribute("id"));
            l.SetAttribute("maxid", All.Max(x => Int(x, "id")).ToString());
            XmlElement p = (XmlElement)root.AppendChild(Rename((XmlElement)r.ImportNode(a, false), "params"));
            foreach (string n in new[] { "id", "login", "password", "friends" }) p.RemoveAttribute(n);
            foreach (string fr in Friends(a))
                friends.AppendChild(r.CreateElement("f")).InnerText = fr;
        }
        root.AppendChild(friends);
        foreach (XmlNode t in tables.DocumentElement.ChildNodes)
            if (t is XmlElement) root.AppendChild(r.ImportNode(t, true));
        return r.OuterXml;
    }

    static XmlElement Rename(XmlElement e, string name)
    {
        XmlElement n = e.OwnerDocument.CreateElement(name);
        foreach (XmlAttribute at in e.Attributes) n.SetAttribute(at.Name, at.Value);
        return n;
    }

    static List<string> Friends(XmlElement a) => a.GetAttribute("friends").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

    string Texts(string langue)
    {
        string file = Path.Combine(dataDir, "texts", langue + ".txt");
        if (langue == "" || langue.Contains('.') || langue.Contains('/') || !File.Exists(file))
            file = Path.Combine(dataDir, "texts", ((XmlElement)Table("langue").FirstChild).GetAttribute("val") + ".txt");
        return File.ReadAllText(file, Encoding.UTF8);
    }

    string SpawnSpecial()
    {
        DateTime now = Second(DateTime.Now);
        double every = double.Parse(settings["special"], CultureInfo.InvariantCulture);
        double since = (now - started).TotalSeconds;
        DateTime next = started.AddSeconds((Math.Floor(since / every) + 1) * every);
        return now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "|" + next.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    static DateTime Second(DateTime t) => t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));

    string CheckPlayer(string id)
    {
        XmlElement a = int.TryParse(id, out int n) ? ById(n) : null;
        if (a == null) return "0";
        XmlDocument r = new XmlDocument();
        XmlElement p = r.CreateElement("player");
        p.SetAttribute("id", a.GetAttribute("id"));
        p.SetAttribute("login", Convert.ToBase64String(Encoding.UTF8.GetBytes(a.GetAttribute("login"))));
        foreach (string k in new[] { "grade", "experience", "classe" }) p.SetAttribute(k, a.GetAttribute(k));
        return p.OuterXml;
    }

    bool SkinExists(string[] p)
    {
        if (p.Length != 5) return false;
        string type = p[0] == "head" ? "masque" : p[0] == "body" ? "costume" : null;
        return skins.DocumentElement.ChildNodes.OfType<XmlElement>().Any(s => s.GetAttribute("type") == type && s.GetAttribute("sexe") == p[1] && s.GetAttribute("folder") == p[2]
            && s.ChildNodes.OfType<XmlElement>().Any(x => x.Name == "couleur" && x.GetAttribute("folder") == p[3])
            && s.ChildNodes.OfType<XmlElement>().Any(x => x.Name == "detail" && x.GetAttribute("folder") == p[4]));
    }

    // Calls that act on the account of the session.
    string Account(string call, Dictionary<string, string> f, XmlElement me)
    {
        switch (call)
        {
            case "saveClasse":
                string classe = f.GetValueOrDefault("classe", "");
                if (me.GetAttribute("classe") != "" || !Table("classe").ChildNodes.OfType<XmlElement>().Any(c => c.GetAttribute("val") == classe)) return "0";
                me.SetAttribute("classe", classe);
                return "1";
            case "saveLevels":
                return SaveLevels(f, me);
            case "saveSkins":
                foreach (string k in SkinFields)
                    if (!int.TryParse(f.GetValueOrDefault(k), out int v) || v < 0) return "0";
                foreach (string k in SkinFields) me.SetAttribute(k, f[k]);
                return "1";
            case "updateGrade":
                XmlNodeList xp = Table("experience").ChildNodes;
                int perGrade = Int((XmlElement)xp[xp.Count - 2], "val");
                int grade = Int(me, "grade");
                if (grade + 1 < Table("grade").ChildNodes.Count && Int(me, "experience") - grade * perGrade > perGrade)
                {
                    me.SetAttribute("grade", (++grade).ToString());
                    foreach (string k in Stats.Concat(Skills)) me.SetAttribute(k, "0");
                }
                return grade.ToString();
            case "friendsPollList":
                StringBuilder g = new StringBuilder("<games>");
                foreach (string fr in Friends(me))
                {
                    XmlElement a = ByLogin(fr);
                    if (a == null) continue;
                    foreach (KeyValuePair<string, (int owner, int[] ids)> room in lobby)
                        if (room.Value.ids.Contains(Int(a, "id")))
                            g.Append("<g game=\"" + SecurityElement(room.Key) + "\">" + SecurityElement(a.GetAttribute("login")) + "</g>");
                }
                return g.Append("</games>").ToString();
            case "addToFriends":
                XmlElement friend = ByLogin(f.GetValueOrDefault("login", ""));
                List<string> list = Friends(me);
                if (friend == null || friend == me || list.Contains(friend.GetAttribute("login"))) return "0";
                list.Add(friend.GetAttribute("login"));
                me.SetAttribute("friends", string.Join(",", list));
                return "1";
            case "saveExp":
                if (!int.TryParse(f.GetValueOrDefault("xp"), out int gain) || gain < 0) return "0";
                me.SetAttribute("experience", (Int(me, "experience") + gain).ToString());
                return "1";
            case "saveMission":
                string m = f.GetValueOrDefault("mission") == "Assassinat" ? "assassinnat" : f.GetValueOrDefault("mission") == "Course" ? "course" : null;
                if (m == null) return "0";
                me.SetAttribute(m, (Int(me, m) + 1).ToString());
                return "1";
            case "saveAccomplissement":
                char[] done = me.GetAttribute("accomplissement").ToCharArray();
                if (!int.TryParse(f.GetValueOrDefault("n"), out int n) || n < 0 || n >= done.Length) return "0";
                done[n] = '1';
                me.SetAttribute("accomplissement", new string(done));
                return "1";
            case "updateLobby":
                int[] ids = f.GetValueOrDefault("players", "").Split('-', StringSplitOptions.RemoveEmptyEntries).Select(s => int.TryParse(s, out int i) ? i : 0).Where(i => i > 0).ToArray();
                string game = f.GetValueOrDefault("game", "");
                if (game == "" || ids.Length == 0) return "0";
                lobby[game] = (Int(me, "id"), ids);
                return "1";
            case "deleteFromLobby":
                int id = Int(me, "id");
                foreach (string k in lobby.Keys.ToList())
                {
                    if (lobby[k].owner == id) lobby.Remove(k);
                    else lobby[k] = (lobby[k].owner, lobby[k].ids.Where(i => i != id).ToArray());
                }
                return "1";
        }
        return "0";
    }

    static string SecurityElement(string s) => System.Security.SecurityElement.Escape(s);

    // The rules of Interface1.Capacite/Aptitude: points come from the level, each skill needs its
    // table's level and class, and stops at the table's last level and at 30.
    string SaveLevels(Dictionary<string, string> f, XmlElement me)
    {
        Dictionary<string, int> v = new Dictionary<string, int>();
        foreach (string k in Stats.Concat(Skills))
        {
            if (!int.TryParse(f.GetValueOrDefault(k), out int x) || x < 0) return "0";
            v[k] = x;
        }
        int niveau = Niveau(Int(me, "experience"), Int(me, "grade"));
        XmlNodeList up = Table("levelUp").ChildNodes;
        int capacite = Int((XmlElement)up[0], "depart") + Int((XmlElement)up[0], "val") * niveau;
        int aptitude = Int((XmlElement)up[1], "depart") + Int((XmlElement)up[1], "val") * niveau;
        if (Stats.Sum(k => v[k]) > capacite || Skills.Sum(k => v[k]) > aptitude) return "0";
        foreach (string k in Skills)
        {
            XmlElement t = Table(k);
            string limit = t.GetAttribute("limit");
            bool other = Table("classe").ChildNodes.OfType<XmlElement>().Any(c => c.GetAttribute("val") == limit) && limit != me.GetAttribute("classe");
            if (v[k] > 0 && (other || Int(t, "niveau") > niveau || v[k] > Math.Min(30, Int((XmlElement)t.LastChild, "niveau")))) return "0";
        }
        foreach (string k in v.Keys) me.SetAttribute(k, v[k].ToString());
        return "1";
    }

    // Calculate.GetNiveau: the second-to-last row is the experience of one grade.
    int Niveau(double xp, int grade)
    {
        List<XmlElement> rows = Table("experience").ChildNodes.OfType<XmlElement>().ToList();
        xp -= grade * Int(rows[rows.Count - 2], "val");
        int i = rows.FindIndex(e => xp < Int(e, "val"));
        if (i < 0) i = rows.Count;
        return Int(rows[Math.Max(0, i - 1)], "niveau");
    }
}
