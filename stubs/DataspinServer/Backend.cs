// Stand-in for the game's web backend, not the real service: a plain HTTP server on 127.0.0.1
// that takes the game's requests as an HTTP proxy target and answers by the Host header. The
// Dataspin entrypoint (vr2/vr3.dataspin.io) gets its JSON in data=, encoded as the game's
// DS_Encrypt does (URL-safe Base64), and answers from the state the requests build (uids,
// sessions, credits and B-coins per uid, purchases, scores and distance, events, challenge
// results) and from data.json (prices, coin packs, challenges, ids, the ad). The plain http pings
// get 200, a picture upload is stored and linked, an ad picture is a blank image. https:// is not
// served: a CONNECT is refused, so those requests fail as they do on a phone without the service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using StbImageWriteSharp;

namespace DataspinServer
{
	public sealed class Backend : IDisposable
	{
		sealed class Player
		{
			public int uid, sessions, packsBought;
			public string device = "";
			public long credits, cash, score, distance;
			public readonly List<string> purchases = new List<string>();
		}

		readonly TcpListener listener;
		readonly JsonObject data;
		readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
		readonly Dictionary<string, byte[]> pictures = new Dictionary<string, byte[]>();
		readonly Dictionary<string, HashSet<int>> warPlayers = new Dictionary<string, HashSet<int>>();
		readonly byte[] blankPicture;
		int nextUid = 1001, nextSession = 1, nextImpression = 1;

		readonly List<JsonObject> received = new List<JsonObject>();

		public int Port { get; }

		public Backend(int port, string dataFile)
		{
			data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
			var png = new MemoryStream();
			new ImageWriter().WritePng(Enumerable.Repeat((byte)255, 320 * 50 * 4).ToArray(), 320, 50, ColorComponents.RedGreenBlueAlpha, png);
			blankPicture = png.ToArray();
			listener = new TcpListener(IPAddress.Loopback, port);
			Listen();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		/// <summary>Takes requests again after Stop, with the state it had.</summary>
		public void Listen()
		{
			listener.Start();
			Task.Run(Accept);
		}

		/// <summary>The server goes down: requests fail until Listen.</summary>
		public void Stop() => listener.Stop();

		public void Dispose() => Stop();

		/// <summary>Every Dataspin request received so far, decoded, in order.</summary>
		public List<JsonObject> Received()
		{
			lock (players)
				return received.ToList();
		}

		/// <summary>Credits and B-coins (the game's V$) that the backend holds for a uid.</summary>
		public (long credits, long cash) Balance(int uid)
		{
			lock (players)
				return players.TryGetValue(uid, out Player p) ? (p.credits, p.cash) : (0, 0);
		}

		/// <summary>Sets what the account of a device holds, making the account if there is none yet.</summary>
		public void SetBalance(string device, long credits, long cash)
		{
			lock (players)
			{
				Player p = players.Values.FirstOrDefault(x => x.device == device);
				if (p == null)
					players[nextUid] = p = new Player { uid = nextUid++, device = device };
				p.credits = credits;
				p.cash = cash;
			}
		}

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		async Task Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				var buffer = new List<byte>();
				var chunk = new byte[65536];
				int headEnd;
				while ((headEnd = IndexOfBlankLine(buffer)) < 0)
				{
					int n = await stream.ReadAsync(chunk, 0, chunk.Length);
					if (n == 0)
						return;
					buffer.AddRange(chunk.Take(n));
				}
				string[] head = Encoding.ASCII.GetString(buffer.ToArray(), 0, headEnd).Split("\r\n");
				string[] requestLine = head[0].Split(' ');
				Dictionary<string, string> headers = head.Skip(1).Select(l => l.Split(':', 2)).Where(p => p.Length == 2)
					.GroupBy(p => p[0].Trim().ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First()[1].Trim());
				int length = headers.TryGetValue("content-length", out string cl) ? int.Parse(cl) : 0;
				while (buffer.Count < headEnd + 4 + length)
				{
					int n = await stream.ReadAsync(chunk, 0, chunk.Length);
					if (n == 0)
						return;
					buffer.AddRange(chunk.Take(n));
				}
				byte[] body = buffer.Skip(headEnd + 4).Take(length).ToArray();
				(int status, string type, byte[] content) answer;
				try
				{
					answer = requestLine[0] == "CONNECT" ? (405, "text/plain", Encoding.ASCII.GetBytes("https is not served"))
						: Answer(requestLine[0], new Uri(requestLine[1].StartsWith("/") ? "http://" + headers["host"] + requestLine[1] : requestLine[1]), body);
				}
				catch (Exception e)
				{
					answer = (500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
				string reply = "HTTP/1.1 " + answer.status + " " + (answer.status == 200 ? "OK" : "Error") + "\r\nContent-Type: " + answer.type
					+ "\r\nContent-Length: " + answer.content.Length + "\r\nConnection: close\r\n\r\n";
				await stream.WriteAsync(Encoding.ASCII.GetBytes(reply).Concat(answer.content).ToArray());
			}
		}

		static int IndexOfBlankLine(List<byte> b)
		{
			for (int i = 0; i + 3 < b.Count; i++)
				if (b[i] == '\r' && b[i + 1] == '\n' && b[i + 2] == '\r' && b[i + 3] == '\n')
					return i;
			return -1;
		}

		(int, string, byte[]) Answer(string method, Uri uri, byte[] body)
		{
			string path = uri.AbsolutePath;
			switch (uri.Host)
			{
				case "vr2.dataspin.io":
				case "vr3.dataspin.io":
					if (path == "/entrypoint.php")
						lock (players)
							return Json(Dataspin(HttpUtility.ParseQueryString(uri.Query)["data"]));
					if (path.StartsWith("/ads/"))
						return (200, "image/png", blankPicture);
					return Text("ok");
				case "www.google.com":
					return Text("ok");
				case "uploads.example":
					lock (pictures)
					{
						if (method == "POST" && path == "/store_picture.php")
							return Json(StorePicture(HttpUtility.ParseQueryString(Encoding.ASCII.GetString(body))));
						if (pictures.TryGetValue(path, out byte[] picture))
							return (200, "image/jpeg", picture);
					}
					break;
			}
			return (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
		}

		static (int, string, byte[]) Text(string text) => (200, "text/plain", Encoding.UTF8.GetBytes(text));

		static (int, string, byte[]) Json(JsonObject o) => (200, "application/json", Encoding.UTF8.GetBytes(o.ToJsonString()));

		JsonObject StorePicture(System.Collections.Specialized.NameValueCollection form)
		{
			try
			{
				string name = "/pictures/" + form["un"] + "." + form["e"];
				pictures[name] = Convert.FromBase64String(form["bd"]);
				return new JsonObject { ["result"] = "OK", ["link"] = "http://uploads.example" + name };
			}
			catch (Exception)
			{
				return new JsonObject { ["result"] = "ERROR" };
			}
		}

		static JsonObject Ok(params (string key, JsonNode value)[] fields)
		{
			var o = new JsonObject { ["error_code"] = 0 };
			foreach (var (key, value) in fields)
				o[key] = value;
			return o;
		}

		static JsonObject Error(string message, string jsonError = "") =>
			new JsonObject { ["error_code"] = 1, ["message"] = message, ["json_error"] = jsonError };

		static string Field(JsonObject request, string key) => request.TryGetPropertyValue(key, out JsonNode v) && v != null ? v.ToString() : null;

		static long Number(JsonObject request, string key) => long.TryParse(Field(request, key), out long n) ? n : 0;

		JsonObject Find(string list, string key, string value) =>
			data[list].AsArray().Select(n => n.AsObject()).FirstOrDefault(o => (string)o[key] == value);

		/// <summary>One Dataspin request: data= reversed, then answered by its action.</summary>
		JsonObject Dataspin(string encoded)
		{
			JsonObject request;
			try
			{
				string base64 = encoded.Replace('-', '+').Replace('_', '/');
				request = JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64.PadRight((base64.Length + 3) / 4 * 4, '=')))).AsObject();
			}
			catch (Exception)
			{
				return Error("", "Blad skladni.");
			}
			received.Add(request);
			string action = Field(request, "action");
			players.TryGetValue((int)Number(request, "uid"), out Player p);
			switch (action)
			{
				case "getuid":
					p = players.Values.FirstOrDefault(x => x.device == Field(request, "device_id"));
					if (p == null)
					{
						p = new Player { uid = nextUid++, device = Field(request, "device_id") ?? "" };
						players[p.uid] = p;
					}
					return Ok(("uid", p.uid));
				case "register_ad_impression":
				case "register_ad_tap":
					return Ok();
				case "get_random_gplus_ids":
					return Ok(("ids", new JsonArray(data["gplus_ids"].AsArray().Take((int)Number(request, "id_no"))
						.Select(id => (JsonNode)new JsonObject { ["gplus_id"] = id.ToString() }).ToArray())));
			}
			if (p == null)
				return Error("NO UID");
			switch (action)
			{
				case "appdata":
					if (request.ContainsKey("sid"))
						return Ok();
					p.sessions++;
					return Ok(("sessid", nextSession++));
				case "getcoinsamount":
					return Ok(("total_coins", p.credits.ToString()), ("total_coins_B", p.cash.ToString()), ("invitations", "0"), ("purchases_no", p.packsBought.ToString()));
				case "addcoins":
					long coins = Number(request, "coins");
					bool total = Field(request, "astotal") == "true";
					if (Field(request, "source") == "GAME")
						p.cash = total ? coins : p.cash + coins;
					else
						p.credits = total ? coins : p.credits + coins;
					return Ok();
				case "purchaseitem":
					return Purchase(p, Field(request, "iid"), Math.Max(1, Number(request, "quantity")));
				case "coinpackpurchased":
					JsonObject pack = Find("coinpacks", "internal_id", Field(request, "coinpack_id"));
					if (pack == null)
						return Error("NO SUCH PACK");
					if (((string)pack["internal_id"]).StartsWith("cash"))
						p.cash += long.Parse((string)pack["reward"]);
					else
						p.credits += long.Parse((string)pack["reward"]);
					p.packsBought++;
					return Ok();
				case "getappitems":
					JsonObject items = Ok(("items", data["items"].DeepClone()));
					if (Field(request, "with_purchases") == "1")
						items["purchases"] = new JsonArray(p.purchases.Select(i => (JsonNode)new JsonObject { ["internal_id"] = i }).ToArray());
					return items;
				case "getcoinpacks":
					return Ok(("coinpacks", data["coinpacks"].DeepClone()));
				case "scores":
					if (!request.ContainsKey("s"))
						return Ok(("distance", p.distance), ("score", p.score));
					p.score += Number(request, "s");
					p.distance += Number(request, "d");
					return Ok();
				case "challenges":
					return Ok(("challenges", new JsonArray(data["challenges"].AsArray().Select(c => (JsonNode)Challenge(c.AsObject())).ToArray())));
				case "platform_challenge_result":
					JsonObject war = Find("challenges", "chid", Field(request, "chid"));
					if (war == null)
						return Error("NO SUCH CHALLENGE");
					if (!warPlayers.TryGetValue((string)war["chid"], out HashSet<int> fighters))
						warPlayers[(string)war["chid"]] = fighters = new HashSet<int>();
					war["score_total_android"] = (long.Parse((string)war["score_total_android"]) + Number(request, "value")).ToString();
					if (fighters.Add(p.uid))
						war["players_no_android"] = (long.Parse((string)war["players_no_android"]) + 1).ToString();
					return Ok(("score_total_ios", war["score_total_ios"].DeepClone()), ("players_no_ios", war["players_no_ios"].DeepClone()),
						("score_total_android", war["score_total_android"].DeepClone()), ("players_no_android", war["players_no_android"].DeepClone()), ("prize", war["prize"].DeepClone()));
				case "get_ad":
					int impression = nextImpression++;
					JsonNode ad = data["ad"];
					return Ok(("impression", new JsonObject
					{
						["impression_id"] = impression,
						["ad_link"] = "http://vr2.dataspin.io/ads/" + impression + ".png",
						["target_link"] = ad["target_link"].DeepClone(),
						["TUNE_click_url"] = Uri.EscapeDataString(ad["click_url"] + "?impression=" + impression),
						["TUNE_impression_url"] = Uri.EscapeDataString(ad["impression_url"] + "?impression=" + impression),
					}));
				case "register_event":
				case "register_gplus_user_id":
				case "update_ad_id":
				case "notification":
				case "challenge_result":
				case "custom_challenge_result":
				case "create_custom_challenge":
					return Ok();
			}
			return Error("UNKNOWN ACTION");
		}

		/// <summary>An item in data.json is charged in its currency; the backend refuses what the balance cannot pay.</summary>
		JsonObject Purchase(Player p, string iid, long quantity)
		{
			JsonObject item = Find("items", "internal_id", iid);
			long price = item == null ? 0 : long.Parse((string)item["price"]) * quantity;
			bool inCash = item != null && (string)item["currency"] == "cash";
			if (price > (inCash ? p.cash : p.credits))
				return Error("NOT ENOUGH COINS");
			if (inCash)
				p.cash -= price;
			else
				p.credits -= price;
			for (int i = 0; i < quantity; i++)
				p.purchases.Add(iid);
			return Ok();
		}

		/// <summary>A challenge of data.json, its start and end counted from now.</summary>
		static JsonObject Challenge(JsonObject c)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var copy = c.DeepClone().AsObject();
			copy["start_time"] = (now + long.Parse((string)c["starts_in"])).ToString();
			copy["end_time"] = (now + long.Parse((string)c["ends_in"])).ToString();
			return copy;
		}
	}
}
