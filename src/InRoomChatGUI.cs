using UnityEngine;
using System.Collections.Generic; // whrite this if you want to use List<string>

/// <summary>
/// The PhotonView is required because the chat name ChatRPC is used as a remote call name.
/// </summary>
[RequireComponent(typeof (PhotonView))]
public class InRoomChatGUI : Photon.MonoBehaviour
{
    public static readonly string ChatRPC = "Chat";

    public bool AlignBottom = false;

    public List<string> messages = new List<string>();

    /// <summary>
    /// Chat window in screen pixels, starting at the top-left corner.
    /// </summary>
    public Rect GuiRect = new Rect(0, 0, 250, 300);

    public bool IsVisible = true;

    private string inputLine = "";

    private Vector2 scrollPos = Vector2.zero;

    /// <summary>
    /// Draws the messages and the input line; Return sends a non-empty line to the room and clears it.
    /// </summary>
    public void OnGUI()
    {
        if (!IsVisible)
        {
            return;
        }

        if (AlignBottom)
        {
            GuiRect.y = Screen.height - GuiRect.height;
        }

        if (Event.current.type == EventType.KeyDown && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter) && inputLine.Length > 0)
        {
            photonView.RPC(ChatRPC, PhotonTargets.All, inputLine);
            inputLine = "";
        }

        GUILayout.BeginArea(GuiRect);
        scrollPos = GUILayout.BeginScrollView(scrollPos);
        foreach (string line in messages)
        {
            GUILayout.Label(line);
        }
        GUILayout.EndScrollView();
        inputLine = GUILayout.TextField(inputLine);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Called by name through ChatRPC on every client in the room, and adds the line to the shown
    /// messages.
    /// </summary>
    [PunRPC]
    public void Chat(string newLine)
    {
        messages.Add(newLine);
    }
}
