using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Displays a chat box and sends and receives chat messages through network RPCs.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class GameChat : Photon.MonoBehaviour
{
	
	/// <summary>Backing field for all chat messages received.</summary>
	public static List<string> messages = new List<string>();       // Chat content
	
	/// <summary>Config field for size of the GUI area.</summary>
	public Rect GuiRect = new Rect(0,0, 250,300);
    public bool IsVisible = true;
	private string inputLine = string.Empty;
	
	public Vector2 scrollPos = Vector2.zero;
	
	/// <summary>Network RPC identifier.</summary>
    public static readonly string ChatRPC = "Chat"; // prefix for chat messages (used as RPC method name)
	
	private string innerScrollBox = "Testing";
	
    private float vScrollBarValue;

    public GUIStyle chatBoxBGStyle;
    public GUIStyle chatBoxStyle;
    public GUIStyle chatFontStyle;
    public Texture chatBackground;


    public GUIStyle vScrollStyle;
    public GUIStyle hScrollStyle;

    public void Start()
    {
    }

	/// <summary>Creates the text field and handles chat messages through network.</summary>
    public void OnGUI()
    {
        // Chat is drawn and takes input only while joined to a room.
        if (!IsVisible || PhotonNetwork.connectionStateDetailed != PeerState.Joined)
        {
            return;
        }
		
		// Keeps the box on the bottom edge every frame, so it follows screen resizes.
		GuiRect.y = Screen.height - GuiRect.height;
		// Runs before drawing, so a click that starts in the chat box does not turn the camera.
		disableLock(GuiRect);

        GUI.skin = DefaultSkin.MyGUISkin;

		if (Event.current.type == EventType.keyDown && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter))
        {
            if (!string.IsNullOrEmpty(inputLine))
            {
                // Targets All, so the sender's own line also comes back through Chat instead of
                // being added here.
                photonView.RPC(ChatRPC, PhotonTargets.All, inputLine);
                inputLine = string.Empty;
                GUI.FocusControl(string.Empty);               // removing focus from chat input field will drop text that gets queued in OnGUI (if it gets drawn afterwards)
                scrollPos.y = float.PositiveInfinity;        // force select the scrollbar within scrolling area at the bottom (where we just added text)
				return;
            }
            else
            {
                GUI.FocusControl("ChatInput");                     // focus on input (for next message), AFTER the check of the same event (to avoid a new empty line in textarea)
            }
        }
        GUI.SetNextControlName(string.Empty);
		
		
		
        GUI.Box(new Rect(0, (Screen.height - (GuiRect.height + 40)), GuiRect.width - 40, GuiRect.height + 40), this.chatBackground, this.chatBoxBGStyle);
        GUILayout.BeginArea(GuiRect);

        this.scrollPos = GUILayout.BeginScrollView(this.scrollPos, this.chatBoxStyle);
        GUILayout.FlexibleSpace();
		for (int i = 0; i <= messages.Count - 1; i++)
		{
			GUILayout.Label(messages[i], this.chatFontStyle);
		}
        GUILayout.EndScrollView();



        GUILayout.BeginHorizontal();
        GUI.SetNextControlName("ChatInput");

        inputLine = GUILayout.TextField(inputLine);
		if (GUILayout.Button("Send", GUILayout.ExpandWidth(false)))
        {
            // Unlike Enter, the button also rejects a lone space, and scrolls to the bottom even
            // when nothing is sent.
            if (inputLine != string.Empty && inputLine != " ")
            {
                photonView.RPC(ChatRPC, PhotonTargets.All, inputLine);
                inputLine = string.Empty;
                GUI.FocusControl(string.Empty);               // removing focus from chat input field will drop text that gets queued in OnGUI (if it gets drawn afterwards)
            }
            scrollPos.y = float.PositiveInfinity;        // force select the scrollbar within scrolling area at the bottom (where we just added text)
        }
		
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }

    /// <summary>
    /// Releases the character camera's lock while the left button is held inside the area, and
    /// restores it otherwise; does nothing without an object named Character.
    /// </summary>
    public void disableLock(Rect areaToUnlock)
    {
        if (GameObject.Find("Character") != null)
        {
            if (areaToUnlock.Contains(Event.current.mousePosition) && Input.GetMouseButton(0))
            {
                GameObject.Find("Character").GetComponent<RPGCamera>().disableLock(true);
            }
            else
            {
                GameObject.Find("Character").GetComponent<RPGCamera>().disableLock(false);
            }
        }
    }

	/// <summary>Handles incoming chat messages.</summary>
	[RPC]
	public void Chat(string newLine, PhotonMessageInfo mi) 
	{
		// The sender shows by name, then as e.g. "player 3", then as anonymous if no sender is
		// known.
		string senderName = "anonymous";

		if (mi != null && mi.sender != null)
		{
			if (!string.IsNullOrEmpty(mi.sender.name))
			{
				senderName = mi.sender.name;
			} else
			{
				senderName = "player "+mi.sender.ID;
			}

		}

		// The list is static, so every instance shows the same lines and it grows with each one.
		messages.Add(senderName +": "+ newLine);

        scrollPos.y = float.PositiveInfinity;
    }

	/// <summary>
	/// Local only: no sender prefix, no network send and no scroll to the bottom.
	/// </summary>
	public void AddLine(string newLine) 
	{
		messages.Add(newLine);
	}
}
