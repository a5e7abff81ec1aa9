// Stand-in for VK and the game's profile server (not VK): an HttpListener on 127.0.0.1 that
// answers from vkdata.json beside it and from what was joined and invited while it runs.
// Every answer is {"response": ...} or {"error": {"error_msg": ...}}; avatars are blank PNGs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace VkServer
{
    public class User
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Plays { get; set; }
        public int BestScore { get; set; }
        public List<long> Groups { get; set; }
        public List<long> Friends { get; set; }
    }

    public class Data
    {
        public long Me { get; set; }
        public List<User> Users { get; set; }
    }

    public static class Program
    {
        private const long OurGameGroup = 104124284, VkGameGroup = 78616012;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Start(port);
            Console.WriteLine("VK stand-in listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts a server with the data file's state; Stop() on the listener ends it.</summary>
        public static HttpListener Start(int port)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };
            Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "vkdata.json")), options);
            HashSet<long> invited = new HashSet<long>();
            byte[] avatar = new Texture2D(200, 200).EncodeToPNG();
            string baseUrl = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    string method = context.Request.Url.AbsolutePath.Trim('/');
                    byte[] body;
                    lock (data)
                        body = method.StartsWith("avatar/") ? avatar : Answer(data, invited, baseUrl, method, context.Request.QueryString);
                    context.Response.StatusCode = body == null ? 404 : 200;
                    context.Response.ContentType = method.StartsWith("avatar/") ? "image/png" : "application/json";
                    if (body != null) context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
            return listener;
        }

        private static byte[] Answer(Data data, HashSet<long> invited, string baseUrl, string method, NameValueCollection query)
        {
            User Find(long id) => data.Users.First(u => u.Id == id);
            long UserId() => long.TryParse(query["user_id"], out long id) && id != 0 ? id : data.Me;
            Dictionary<string, object> Profile(User u) => new Dictionary<string, object>
            {
                { "id", u.Id }, { "first_name", u.FirstName }, { "last_name", u.LastName },
                { "photo_200", baseUrl + "avatar/" + u.Id + ".png" }, { "best_score", u.BestScore },
                { "is_member_our_group", u.Groups.Contains(OurGameGroup) ? 1 : 0 },
                { "is_member_vk_game_group", u.Groups.Contains(VkGameGroup) ? 1 : 0 },
            };
            object response;
            switch (method)
            {
                case "login":
                    response = new Dictionary<string, object> { { "user_id", data.Me } };
                    break;
                case "users.get":
                    // Answers with one profile object, whereas VK's users.get answers with an
                    // array of users even for one id.
                    response = Profile(Find(UserId()));
                    break;
                case "friends.get":
                    List<User> friends = Find(UserId()).Friends.Select(Find).Where(f => f.Plays == (query["in_game"] == "1")).ToList();
                    int offset = int.Parse(query["offset"] ?? "0"), count = int.Parse(query["count"] ?? "20");
                    response = new Dictionary<string, object> { { "count", friends.Count }, { "items", friends.Skip(offset).Take(count).Select(Profile).ToList() } };
                    break;
                case "groups.join":
                    long group = long.Parse(query["group_id"]);
                    if (!Find(data.Me).Groups.Contains(group)) Find(data.Me).Groups.Add(group);
                    response = 1;
                    break;
                case "apps.sendRequest":
                    User friend = Find(UserId());
                    if (friend.Plays || !invited.Add(friend.Id)) return Json(new { error = new { error_msg = "Invite refused: the user plays already or was invited" } });
                    response = 1;
                    break;
                default:
                    return null;
            }
            return Json(new { response });
        }

        private static byte[] Json(object value) => Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value));
    }
}
