// Stand-in for the game's web services: puzzles (/p/), redeem codes (/r/), player data and leaderboards (/fb2/). Ad pictures are blank.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Web;

namespace GameServer
{
	public static class Server
	{
		// "METHOD path?query body" of every request (body form-decoded); lock it to read.
		public static List<string> Requests = new List<string>();

		static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static HttpListener listener;
		static string url;
		static readonly object sync = new object();
		static int nextPuzzle = 1000;
		static Dictionary<string, string> puzzles = new Dictionary<string, string>();
		static Dictionary<string, int> passes = new Dictionary<string, int>();
		// aid -> user -> name -> value
		static Dictionary<string, Dictionary<string, Dictionary<string, string>>> userData = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
		static HashSet<string> usedRedeems = new HashSet<string>();
		// Redeem codes are keys to paid goods: there are none until a test adds one.
		static Dictionary<string, string[]> redeems = new Dictionary<string, string[]>();

		public static string Start()
		{
			lock (sync)
			{
				if (listener != null) return url;
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				url = "http://127.0.0.1:" + port;
				listener = new HttpListener();
				listener.Prefixes.Add(url + "/");
				listener.Start();
				listener.BeginGetContext(OnContext, null);
				return url;
			}
		}

		// The in-house ads' pictures (/img/<name>): art is not rebuilt, every picture is a blank 1x1 PNG.
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		static void OnContext(IAsyncResult ar)
		{
			HttpListenerContext ctx;
			try { ctx = listener.EndGetContext(ar); }
			catch (Exception) { return; }
			listener.BeginGetContext(OnContext, null);

			string body;
			using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			string path = ctx.Request.Url.AbsolutePath;
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			int status = 200;
			string reply = null;
			byte[] bytes = null;
			lock (sync)
			{
				lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + HttpUtility.UrlDecode(body));
				if (path == "/p/") reply = Puzzle(form);
				else if (path == "/r/") reply = Redeem(form);
				else if (path == "/fb2/") reply = PlayerData(form);
				else if (path.StartsWith("/img/")) bytes = BlankPng;
				else { status = 404; reply = "not found"; }
			}
			if (bytes == null) bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = reply == null ? "image/png" : "application/json";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		static JsonObject Param(string text)
		{
			try { return JsonNode.Parse(text ?? string.Empty) as JsonObject; }
			catch (JsonException) { return null; }
		}

		static string Str(JsonObject p, string key)
		{
			JsonNode n = p == null ? null : p[key];
			return n == null ? string.Empty : n.ToString();
		}

		// {"result": result, key: value} (no key: the result alone).
		static string Reply(int result, string key, JsonNode value)
		{
			JsonObject o = new JsonObject { ["result"] = result };
			if (key != null) o[key] = value;
			return o.ToJsonString(Plain);
		}

		static string Error(string msg)
		{
			return Reply(0, "error_msg", msg);
		}

		static string Puzzle(NameValueCollection form)
		{
			if (form["createpuzzle"] != null)
			{
				string puzzle = Str(Param(form["createpuzzle"]), "puzzle");
				JsonObject level = Param(puzzle);
				if (level == null || !(level["words"] is JsonArray) || level["words"].AsArray().Count == 0)
					return Error("Invalid puzzle.");
				string id = ToBase32(nextPuzzle++);
				puzzles[id] = puzzle;
				passes[id] = 0;
				return Reply(1, "puzzle_id", id);
			}
			string key = form["fetchpuzzle"] != null ? "fetchpuzzle" : "passpuzzle";
			string puzzleId = Str(Param(form[key]), "puzzle_id").ToLowerInvariant();
			if (!puzzles.ContainsKey(puzzleId)) return Error("Puzzle not found.");
			if (key == "passpuzzle")
			{
				passes[puzzleId]++;
				return Reply(1, "pass_count", passes[puzzleId]);
			}
			return Reply(1, "puzzle", puzzles[puzzleId]);
		}

		static string ToBase32(int value)
		{
			const string digits = "0123456789abcdefghijklmnopqrstuv";
			string s = string.Empty;
			do { s = digits[value % 32] + s; value /= 32; } while (value > 0);
			return s;
		}

		// For tests: a code, the message shown when it is redeemed and its actions (a JSON array as text).
		public static void AddRedeem(string code, string completeMsg, string actions)
		{
			lock (sync) redeems[code.Trim().ToUpperInvariant()] = new string[] { completeMsg, actions };
		}

		static string Redeem(NameValueCollection form)
		{
			JsonObject p = Param(form["fetchredeem"]);
			string code = Str(p, "redeem_id").Trim().ToUpperInvariant();
			if (!redeems.ContainsKey(code)) return Error("Invalid support code. Please check and re-enter it.");
			if (!usedRedeems.Add(code + "/" + Str(p, "did"))) return Error("This code has already been used.");
			JsonObject data = new JsonObject { ["complete_msg"] = redeems[code][0], ["actions"] = redeems[code][1] };
			return Reply(1, "redeem_data", data);
		}

		// Form: fbu (one id, or several joined by ","), aid, a=get|set; set: n,v,t then n1,v1,t1...
		// (t "large" keeps the larger number); get: n (names joined by ",", or "*" for all), d.
		static string PlayerData(NameValueCollection form)
		{
			string fbu = form["fbu"];
			if (string.IsNullOrEmpty(fbu)) return Error("Missing user.");
			string aid = form["aid"] ?? string.Empty;
			if (!userData.ContainsKey(aid)) userData[aid] = new Dictionary<string, Dictionary<string, string>>();
			Dictionary<string, Dictionary<string, string>> users = userData[aid];
			if (form["a"] == "set")
			{
				if (!users.ContainsKey(fbu)) users[fbu] = new Dictionary<string, string>();
				for (int i = 0; ; i++)
				{
					string suffix = i == 0 ? "" : i.ToString();
					string name = form["n" + suffix], value = form["v" + suffix] ?? string.Empty;
					if (name == null) break;
					long oldValue, newValue;
					if (form["t" + suffix] == "large" && users[fbu].ContainsKey(name) && long.TryParse(users[fbu][name], out oldValue)
						&& (!long.TryParse(value, out newValue) || newValue < oldValue))
						continue;
					users[fbu][name] = value;
				}
				return Reply(1, null, null);
			}
			if (form["a"] != "get") return Error("Unknown action.");
			List<string> names = new List<string>((form["n"] ?? "*").Split(','));
			JsonObject response = new JsonObject();
			foreach (string user in fbu.Split(','))
			{
				if (!users.ContainsKey(user)) continue;
				JsonObject values = new JsonObject();
				foreach (KeyValuePair<string, string> kv in users[user])
					if (names.Contains("*") || names.Contains(kv.Key)) values[kv.Key] = kv.Value;
				if (values.Count > 0) response[user] = values;
			}
			return Reply(1, "response", response);
		}
	}
}
