// Stand-in for the quiz game's server (not the real one): data.json plus in-memory state per device.
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

var server = new Server(AppContext.BaseDirectory);
int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
server.Start(port);
Console.WriteLine($"server on http://127.0.0.1:{port}/");
Thread.Sleep(Timeout.Infinite);

public class Server
{
    class Device
    {
        public List<int> Favorites = new();
        public Dictionary<int, int[]> Awards = new();
    }

    readonly JsonNode data;
    readonly byte[] blank;
    readonly Dictionary<int, (JsonNode q, int cat)> questions = new();
    readonly Dictionary<string, Device> devices = new();
    HttpListener listener;

    public Server(string folder)
    {
        data = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "data.json")));
        blank = File.ReadAllBytes(Path.Combine(folder, "blank.png"));
        foreach (var cat in data["categories"].AsArray())
            foreach (var q in cat["questions"].AsArray())
                questions[(int)q["id"]] = (q, (int)cat["id"]);
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(Loop);
    }

    public void Stop() => listener?.Close();

    void Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) when (!listener.IsListening) { return; }
            try { Handle(ctx); }
            catch (Exception e) { Console.Error.WriteLine(e); ctx.Response.Abort(); }
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        var (req, res) = (ctx.Request, ctx.Response);
        var p = new NameValueCollection(req.QueryString);
        var form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
        foreach (string k in form)
            p[k] = form[k];
        string path = req.Url.AbsolutePath.Trim('/');
        byte[] body = blank;
        res.ContentType = "image/png";
        if (!path.StartsWith("images/"))
        {
            var json = Reply(path, p, "http://" + req.Url.Authority + "/");
            res.StatusCode = json == null ? 404 : 200;
            res.ContentType = "application/json";
            body = Encoding.UTF8.GetBytes((json ?? new() { ["error"] = "not found" }).ToJsonString());
        }
        res.Close(body, false);
    }

    JsonObject Reply(string path, NameValueCollection p, string root)
    {
        string id = p["device_id"] ?? "";
        if (!devices.TryGetValue(id, out var dev))
            devices[id] = dev = new Device();
        int item = Int(p["item_id"]), catId = Int(p["cat_id"]);
        switch (path)
        {
            case "users/login":
                return new() { ["device_id"] = id };
            case "ad/get_settings":
                return data["ad"].DeepClone().AsObject();
            case "quiz/get_categories":
                var cats = new JsonArray();
                foreach (var c in data["categories"].AsArray())
                {
                    var o = new JsonObject { ["id"] = (int)c["id"], ["name"] = (string)c["name"], ["image_url"] = root + "images/" + c["image"] };
                    if (dev.Awards.TryGetValue((int)c["id"], out var a) && a.Sum() > 0)
                        o["awards"] = Awards(a);
                    cats.Add(o);
                }
                return new() { ["categories"] = cats };
            case "quiz/get_questions":
                return new() { ["questions"] = Questions(questions.Keys.Where(i => questions[i].cat == catId), root) };
            case "favorites/add":
                if (questions.ContainsKey(item) && !dev.Favorites.Contains(item))
                    dev.Favorites.Add(item);
                return new() { ["count"] = dev.Favorites.Count };
            case "favorites/remove":
                dev.Favorites.Remove(item);
                return new() { ["count"] = dev.Favorites.Count };
            case "favorites/list":
                return new() { ["favorites"] = Questions(dev.Favorites, root) };
            case "users/award":
                if (!dev.Awards.TryGetValue(catId, out var got))
                    dev.Awards[catId] = got = new int[3];
                for (int i = 0; i < 3; i++)
                    got[i] += p[$"award{i + 1}"] == "1" ? 1 : 0;
                return new() { ["awards"] = Awards(got) };
            case "score/general":
                var you = new JsonObject { ["name"] = "You", ["icon"] = "you.png" };
                for (int i = 0; i < 3; i++)
                    you[$"award{i + 1}"] = dev.Awards.Values.Sum(a => a[i]);
                var rows = data["players"].AsArray().Append(you)
                    .OrderByDescending(r => (int)r["award3"]).ThenByDescending(r => (int)r["award2"]).ThenByDescending(r => (int)r["award1"]);
                var table = new JsonArray();
                foreach (var r in rows)
                    table.Add(new JsonObject
                    {
                        ["index"] = table.Count + 1, ["name"] = (string)r["name"], ["award1"] = (int)r["award1"],
                        ["award2"] = (int)r["award2"], ["award3"] = (int)r["award3"], ["icon_url"] = root + "images/" + r["icon"]
                    });
                return new() { ["score_table"] = table };
        }
        return null;
    }

    JsonArray Questions(IEnumerable<int> ids, string root) => new(ids.Select(id =>
    {
        var (q, cat) = questions[id];
        var o = q.DeepClone().AsObject();
        o["image_url"] = root + "images/" + o["image"];
        o["detail_page_url"] = (string)o["url"];
        o["category_id"] = cat;
        o.Remove("image");
        o.Remove("url");
        return (JsonNode)o;
    }).ToArray());

    static int Int(string s) => int.TryParse(s, out int n) ? n : 0;

    static JsonObject Awards(int[] a) => new() { ["award1"] = a[0], ["award2"] = a[1], ["award3"] = a[2] };
}
