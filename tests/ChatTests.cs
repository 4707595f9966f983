/*
 * Puts GameChat in a joined room with alice as the local player. Typed text reaches its text field
 * through Input.inputString, Return through Event.current, and the Send button through
 * Engine.button. Engine.Frame resets all three after each frame, so each keystroke or press counts
 * for a single frame.
 */
using UnityEngine;
using Xunit;

public class ChatTests : Scene
{
	readonly GameChat chat;

	public ChatTests()
	{
		// messages is static, so lines from other tests would show up without this.
		GameChat.messages.Clear();
		PhotonNetwork.connected = true;
		PhotonNetwork.connectionStateDetailed = PeerState.Joined;
		PhotonNetwork.player = new PhotonPlayer { name = "alice", ID = 1 };
		chat = new GameObject("Chat").AddComponent<GameChat>();
		// The first frame runs Awake and Start.
		Engine.Frame(0.5f);
	}

	static void pressReturn()
	{
		Event.current.type = EventType.keyDown;
		Event.current.keyCode = KeyCode.Return;
		Engine.Frame(0.5f);
	}

	static void send(string text)
	{
		Input.inputString = text;
		Engine.button = "Send";
		Engine.Frame(0.5f);
	}

	[Fact]
	public void TypedLinesAreSentOnReturnOrSend()
	{
		Input.inputString = "hello";
		Engine.Frame(0.5f);
		pressReturn();
		Assert.Equal(new[] { "alice: hello" }, GameChat.messages);
		Engine.Frame(0.5f);
		// A TextField line with nothing after it shows that the field is empty again after
		// sending.
		Assert.Contains("TextField ", Engine.drawn);
		pressReturn();
		// Return on an empty field adds no line. Likewise, the lone space sent below is expected
		// to be dropped.
		Assert.Single(GameChat.messages);
		send("hi");
		send(" ");
		Assert.Equal(new[] { "alice: hello", "alice: hi" }, GameChat.messages);
	}

	[Fact]
	public void ReceivedAndAddedLinesShow()
	{
		// With no info the sender is anonymous, and a sender with no name is shown by its ID.
		chat.Chat("hi", null);
		chat.Chat("yo", new PhotonMessageInfo { sender = new PhotonPlayer { ID = 7 } });
		chat.AddLine("Welcome");
		Assert.Equal(new[] { "anonymous: hi", "player 7: yo", "Welcome" }, GameChat.messages);
		Engine.Frame(0.5f);
		Assert.Contains("Label Welcome", Engine.drawn);
	}

	[Fact]
	public void NothingIsDrawnOutsideARoom()
	{
		PhotonNetwork.connectionStateDetailed = PeerState.Disconnected;
		Engine.Frame(0.5f);
		Assert.Empty(Engine.drawn);
	}

	[Fact]
	public void HoldingTheMouseOnTheChatFreesTheCamera()
	{
		RPGCamera camera = new GameObject("Character").AddComponent<RPGCamera>();
		Screen.height = 600;
		// Input counts y up from the bottom: with a height of 600, y 100 is 500 down in GUI terms,
		// and y 500 is 100 down. The button is added again because each frame clears it.
		Input.mousePosition = new Vector3(10, 100, 0);
		Input.buttonsHeld.Add(0);
		Engine.Frame(0.5f);
		Assert.True(camera.lockDisabled);
		Input.mousePosition = new Vector3(10, 500, 0);
		Input.buttonsHeld.Add(0);
		Engine.Frame(0.5f);
		Assert.False(camera.lockDisabled);
	}
}
