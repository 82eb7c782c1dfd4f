// Plain stand-in of the game's remote services (config, more games, installs, leaderboard,
// Facebook sign-in record, offer wall and coin balance, images), on 127.0.0.1 with the port as its
// argument. Config, more games and the seeded board come from data.json beside it; what is posted
// is kept while it runs. The game reaches it through the PlayerPrefs setting BaseURL.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

int port = args.Length > 0 ? int.Parse(args[0]) : 8888;
string baseUrl = "http://127.0.0.1:" + port;
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))
	.Replace("{base}", baseUrl)
	.Replace("{wps1}", Encrypt(baseUrl + "/eco/offerwall"))
	.Replace("{wps2}", Encrypt(baseUrl + "/eco/aeinfo")));
var names = new Dictionary<string, string>();
var board = new Dictionary<string, (long score, DateTime expires)>();
var credits = new List<(int id, string client, int xu)>();
foreach (var seed in data["leaderboard"].AsArray())
{
	names[(string)seed["fid"]] = (string)seed["name"];
	board[(string)seed["fid"]] = ((long)seed["score"], DateTime.MaxValue);
}
// The smallest valid PNG: one white pixel.
var blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

var listener = new HttpListener();
listener.Prefixes.Add(baseUrl + "/");
listener.Start();
Console.WriteLine("stand-in server on " + baseUrl);
while (true)
{
	var context = listener.GetContext();
	var request = context.Request;
	string body = new StreamReader(request.InputStream).ReadToEnd();
	JsonNode json = null;
	try { json = body.Length > 0 ? JsonNode.Parse(body) : null; } catch (JsonException) { }
	string path = request.Url.AbsolutePath, client = request.QueryString["clientid"] ?? "";
	Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + body);
	object answer;
	lock (board)
	{
		switch (path)
		{
			case "/eco/adscfg":
				answer = data["config"][Text(json?["appid"])] ?? new JsonObject { ["config"] = new JsonObject() };
				break;
			case "/eco/morecfg":
				answer = data["more"];
				break;
			case "/eco/check":
				answer = new JsonObject { ["status"] = "ok" };
				break;
			case "/eco/pushfb":
				names[Text(json?["fb_basic_info"]?["id"])] = Text(json?["fb_basic_info"]?["name"]);
				answer = new JsonObject { ["status"] = "ok" };
				break;
			case "/eco/pushrecord":
				answer = PushRecord(Text(json?["fid"]), long.Parse(Text(json?["score"])), long.Parse(Text(json?["expired"])));
				break;
			case "/eco/pull":
				answer = Pull(Text(json?["fid"]), int.Parse(Text(json?["maxtop"])), int.Parse(Text(json?["radius"])));
				break;
			case "/eco/offerwall":
				credits.Add((credits.Count + 1, client, 1500));
				answer = "Offer wall for " + client + ": 1500 xu credited for the offer.";
				break;
			case "/eco/aeinfo":
				int after = int.Parse(Text(json?["idmax"]) ?? "0");
				var mine = credits.Where(c => c.client == client).ToList();
				answer = new JsonObject
				{
					["sum"] = mine.Where(c => c.id > after).Sum(c => c.xu).ToString(),
					["idmax"] = mine.Select(c => c.id).DefaultIfEmpty(after).Max().ToString()
				};
				break;
			default:
				answer = path.StartsWith("/eco/img/") ? blankPng : null;
				break;
		}
	}
	var response = context.Response;
	byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(answer is JsonNode node ? node.ToJsonString() : answer as string ?? "not found");
	response.StatusCode = answer == null ? 404 : 200;
	response.ContentType = answer is byte[] ? "image/png" : answer is string ? "text/html; charset=utf-8" : "application/json";
	response.OutputStream.Write(bytes);
	response.Close();
}

// Numbers and strings alike, as the game writes either.
static string Text(JsonNode node) => node == null ? null : node.GetValueKind() == JsonValueKind.String ? (string)node : node.ToJsonString();

// Keeps the higher of a player's unexpired scores, for the expiry given in milliseconds.
JsonNode PushRecord(string fid, long score, long expiredMs)
{
	if (!board.TryGetValue(fid, out var old) || old.expires < DateTime.UtcNow || old.score < score)
		board[fid] = (score, DateTime.UtcNow.AddMilliseconds(expiredMs));
	return new JsonObject { ["status"] = "ok" };
}

// Ranks 0 to maxtop from the top, then radius places on each side of the asking player.
JsonNode Pull(string fid, int maxtop, int radius)
{
	var ranking = board.Where(r => r.Value.expires >= DateTime.UtcNow).OrderByDescending(r => r.Value.score).ToList();
	int mine = ranking.FindIndex(r => r.Key == fid);
	var users = new JsonArray();
	for (int rank = 0; rank < ranking.Count; rank++)
		if (rank <= maxtop || mine >= 0 && Math.Abs(rank - mine) <= radius)
			users.Add(new JsonObject { ["rank"] = rank, ["name"] = names.GetValueOrDefault(ranking[rank].Key, ranking[rank].Key), ["score"] = ranking[rank].Value.score });
	return new JsonObject { ["users"] = users };
}

// The config's wps1 and wps2 carry their URLs in the encoding the game's WebSettingLoader expects.
static string Encrypt(string plainText)
{
	var key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes("YOUR_PASSWORD_HASH"), Encoding.ASCII.GetBytes("YOUR_SALT_KEY"), 1000, HashAlgorithmName.SHA1, 32);
	using var aes = Aes.Create();
	aes.Key = key;
	return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), Encoding.ASCII.GetBytes("YOUR_16_BYTE_IV_"), PaddingMode.Zeros));
}
