// The start: plays the engine's part. It builds the objects that the game's scenes would hold, from the first
// scene to the game, and plays their frames. Usage: mono Example.exe USERNAME PASSWORD < chat lines
using System;
using UnityEngine;

static class Example
{
	static void Main(string[] args)
	{
		// The first scene
		GameObject first = new GameObject("GlobalPlayerVariables");
		// AddComponent only queues a behaviour; its Awake and Start run in the next Engine.Frame,
		// after fields such as the skin below are set.
		first.AddComponent<GlobalPlayerVariables>();
		first.AddComponent<DataServer>();
		first.AddComponent<DefaultSkin>().MyGUISkin2 = new GUISkin { name = "skin" };
		// That frame runs those calls, so the next line prints the player they left.
		Engine.Frame(0.5f);
		Console.WriteLine("Saved player: " + GlobalPlayerVariables.username);

		// The Login scene
		string login = DataServer.getLogin(args[0], args[1]);
		Console.WriteLine("Login: " + login);
		GlobalPlayerVariables.username = args[0];
		GlobalPlayerVariables.password = args[1];
		// LoggedIn is true only when the answer is exactly "Successful".
		GlobalPlayerVariables.LoggedIn = login == "Successful";
		// The network stub has no connect call, so the host sets its state as if the room were
		// joined.
		PhotonNetwork.connected = true;
		PhotonNetwork.connectionStateDetailed = PeerState.Joined;
		PhotonNetwork.player.name = args[0];

		// The game scene
		GameObject game = new GameObject("Game");
		game.AddComponent<CheckPUN>();
		game.AddComponent<GameChat>();
		game.AddComponent<CursorScript>().NewCursor = new Texture { name = "cursor", width = 32, height = 32 };
		GameObject lamp = new GameObject("Lamp");
		Light light = lamp.AddComponent<Light>();
		lamp.AddComponent<FlickerLight>();
		GameObject sound = new GameObject("Sound");
		sound.AddComponent<AudioSource>().clip = new AudioClip { name = "bell", length = 3 };
		sound.AddComponent<AudioDelay>();
		new GameObject("Character").AddComponent<RPGCamera>();
		BattleStats battle = new GameObject("Battle").AddComponent<BattleStats>();
		battle.checkStats = true;

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Frame clears inputString after this frame, so the line is typed once; the Return set
			// below lasts one frame, as Event.current is then replaced.
			Input.inputString = line;
			Engine.Frame(0.5f);
			Event.current.type = EventType.keyDown;
			Event.current.keyCode = KeyCode.Return;
			Engine.Frame(0.5f);
		}
		// Time.time counts all frames played; after the first frame and two chat lines it is 2.5,
		// so 597 more half-second frames follow.
		while (Time.time < 301)
			Engine.Frame(0.5f);

		// Leaving the game
		DataServer.Logout(args[0], args[1]);
		Console.WriteLine("Chat:\n" + string.Join("\n", GameChat.messages));
		Console.WriteLine("Battle: normal " + battle.fullNormalDamage + ", fire " + battle.fullFireDamage + ", water " + battle.fullWaterDamage + ", nature " + battle.fullNatureDamage + ", missed " + battle.missed + ", critted " + battle.critted);
		Console.WriteLine("Light intensity: " + light.intensity);
		Console.WriteLine("Level: " + Application.loadedLevelName);
		// Frame clears Engine.drawn first, so only the last frame's controls show.
		Console.WriteLine("Screen:\n" + string.Join("\n", Engine.drawn));
	}
}
