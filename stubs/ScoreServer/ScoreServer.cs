// Stand-in for the game's score server (Score.php / Display.php in HSController's URLs): a small
// HTTP program on 127.0.0.1. Score.php stores Name, DeviceID and Score when hash is the md5 of
// name + score + the game's secret key, as HSController computes it; Display.php answers the stored
// scores, best first, one "name score" line each. Scores live as long as the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class ScoreServer
{
	const string SecretKey = "mySecretKey";
	static readonly List<(string name, string device, int score)> scores = new List<(string, string, int)>();

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
		Start(prefix);
		Console.WriteLine("Score server listening on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Serves on the prefix (for example http://127.0.0.1:5080/) on a background thread.</summary>
	public static HttpListener Start(string prefix)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				Answer(context);
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath, body;
		int status = 200;
		if (path.EndsWith("/Score.php"))
		{
			var query = context.Request.QueryString;
			string name = query["Name"], device = query["DeviceID"], score = query["Score"], hash = query["hash"];
			int value;
			if (name == null || !int.TryParse(score, out value) || hash != Md5(name + score + SecretKey))
			{
				status = 400;
				body = "Bad request or hash";
			}
			else
			{
				lock (scores) scores.Add((name, device, value));
				body = "Score stored";
			}
		}
		else if (path.EndsWith("/Display.php"))
		{
			lock (scores) body = string.Concat(scores.OrderByDescending(s => s.score).Select(s => s.name + " " + s.score + "\n"));
		}
		else
		{
			status = 404;
			body = "Not found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	static string Md5(string text)
	{
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
	}
}
