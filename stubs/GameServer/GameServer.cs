// Stand-in for the game's account server (GameAPI/player.php), which is not here and is not rebuilt: it answers
// DataServer's requests for the accounts that it is started with. Start: mono GameServer.exe PORT NAME:PASSWORD ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> accounts;

	static void Main(string[] args)
	{
		new GameServer(int.Parse(args[0]), args.Skip(1));
		Console.WriteLine("Account server on port " + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public GameServer(int port, IEnumerable<string> accounts)
	{
		this.accounts = accounts.Select(a => a.Split(new[] { ':' }, 2)).ToDictionary(a => a[0], a => a[1]);
		listener.Prefixes.Add("http://*:" + port + "/");
		listener.Start();
		new Thread(serve) { IsBackground = true }.Start();
	}

	void serve()
	{
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/GameAPI/player.php")
			{
				context.Response.StatusCode = 404;
				context.Response.Close();
				continue;
			}
			// The fields: 1 username, 2 password, 3 checkLogin, 4 the online token of a status check
			Dictionary<string, string> form = new StreamReader(context.Request.InputStream).ReadToEnd().Split('&')
				.Select(f => f.Split('=')).ToDictionary(f => f[0], f => crypt(Uri.UnescapeDataString(f[1]), false));
			string password;
			bool fits = accounts.TryGetValue(form["1"], out password) && password == form["2"];
			string answer = fits ? form["1"] + ";Logged in;" : ";Wrong username or password;";
			Console.WriteLine("player.php " + (form.ContainsKey("4") ? "online check" : "login") + " of " + form["1"] + ", checkLogin " + form["3"] + ": " + answer);
			byte[] body = Encoding.UTF8.GetBytes(crypt(answer, true));
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	// The requests' encryption, as DataServer's: Rijndael with 256-bit blocks and zero padding, in base64
	static string crypt(string s, bool encrypt)
	{
		RijndaelManaged rijndael = new RijndaelManaged { KeySize = 256, BlockSize = 256, Padding = PaddingMode.Zeros };
		rijndael.Key = Encoding.Default.GetBytes("AES_KEY_PLACEHOLDER_32_BYTES_XXX");
		rijndael.IV = Encoding.Default.GetBytes("AES_IV_PLACEHOLDER_32_BYTES_XXXX");
		byte[] data = encrypt ? Encoding.UTF8.GetBytes(s) : Convert.FromBase64String(s);
		ICryptoTransform transform = encrypt ? rijndael.CreateEncryptor() : rijndael.CreateDecryptor();
		byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
		return encrypt ? Convert.ToBase64String(result) : Encoding.UTF8.GetString(result).TrimEnd('\0');
	}
}
