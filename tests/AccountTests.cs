/*
 * Runs the account calls against a GameServer started in this process with the one account
 * alice:secret, reached by pointing the default web proxy at its port. A second port with nothing
 * listening on it gives the failed connection. The same class also checks that the player is saved
 * across Engine.Restart, and that the timed online check keeps or logs out the player depending on
 * what the server answers.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AccountTests : Scene
{
	/// <summary>
	/// Static fields are set in the order written, so port is chosen before the server is built on
	/// it. Nothing ever listens on closedPort.
	/// </summary>
	static readonly int port = freePort(), closedPort = freePort();
	static readonly GameServer server = new GameServer(port, new[] { "alice:secret" });

	static int freePort()
	{
		// Port 0 lets the system pick a free port. The listener is stopped at once, so the port
		// can be taken by the caller.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	// DataServer's URL stays as written: its requests reach this machine through the proxy.
	static void proxy(int to)
	{
		// The default proxy is shared by the whole process, so every test constructor sets it back
		// to the server's port.
		WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", to);
	}

	public AccountTests()
	{
		proxy(port);
		// HasLoaded is static and would otherwise carry over from a test run earlier.
		GlobalPlayerVariables.HasLoaded = false;
	}

	[Fact]
	public void GetLoginGivesTheServersAnswer()
	{
		Assert.Equal("Successful", DataServer.getLogin("alice", "secret"));
		Assert.Equal("Wrong username or password", DataServer.getLogin("alice", "guess"));
		proxy(closedPort);
		Assert.Equal("Could not connect to server", DataServer.getLogin("alice", "secret"));
	}

	[Fact]
	public void LogoutLogsTheServersAnswer()
	{
		// Logout's answer is only written to the console, so the test captures that output and
		// looks for the server's plain reply.
		Assert.Contains("alice;Logged in;", Output(() => DataServer.Logout("alice", "secret")));
	}

	[Fact]
	public void ThePlayerIsSavedAndReadBackOnTheNextStart()
	{
		new GameObject("Player").AddComponent<GlobalPlayerVariables>();
		Engine.Frame(0.5f);
		GlobalPlayerVariables.username = "bob";
		GlobalPlayerVariables.password = "hunter2";
		// 60 frames of 0.5 s. By then the username is expected to be saved, but not the password,
		// because savepassword is still false.
		Play(30);
		Assert.Equal("bob", PlayerPrefs.GetString("username"));
		Assert.Equal("", PlayerPrefs.GetString("password"));
		GlobalPlayerVariables.savepassword = true;
		Play(31);
		Assert.Equal(GlobalPlayerVariables.AES_encrypt("hunter2"), PlayerPrefs.GetString("password"));
		Assert.NotEqual("hunter2", PlayerPrefs.GetString("password"));

		// Restart clears objects and time but keeps PlayerPrefs.path, so the next Player reads the
		// file saved above.
		PlayerPrefs.SetInt("savepassword", 1);
		Engine.Restart();
		GlobalPlayerVariables.username = GlobalPlayerVariables.password = "";
		new GameObject("Player").AddComponent<GlobalPlayerVariables>();
		Engine.Frame(0.5f);
		Assert.Equal("bob", GlobalPlayerVariables.username);
		Assert.Equal("hunter2", GlobalPlayerVariables.password);
		Assert.True(GlobalPlayerVariables.HasLoaded);
	}

	static bool stillLoggedInAfterCheck(string password)
	{
		Engine.Restart();
		new GameObject("Player").AddComponent<GlobalPlayerVariables>();
		Engine.Frame(1);
		GlobalPlayerVariables.username = "alice";
		GlobalPlayerVariables.password = password;
		GlobalPlayerVariables.LoggedIn = true;
		// 301 frames of 1 s each, enough for one online check. A refused password is expected to
		// clear LoggedIn and load Login.
		Play(301, 1);
		return GlobalPlayerVariables.LoggedIn;
	}

	[Fact]
	public void TheOnlineCheckLogsOutAPlayerTheServerRefuses()
	{
		Assert.True(stillLoggedInAfterCheck("secret"));
		Assert.Equal("", Application.loadedLevelName);
		Assert.False(stillLoggedInAfterCheck("guess"));
		Assert.Equal("Login", Application.loadedLevelName);
	}
}
