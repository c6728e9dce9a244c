/*
 * Controls the friends and chat area. It creates one chat window from a prefab when first needed.
 * It shows the friends panel only when friends are both enabled and supported by the session's
 * integration service. It keeps the window height for the minimized or maximized state, and every
 * state change ends in Resize, which passes the new size on to the chat window if it exists.
 */
using UnityEngine;

public class FriendList : MonoBehaviour
{
    public ChatWindow chatWindowPrefab;
    public Transform friendsPanel;
    public GameObject inviteButton;
    public int minimizedHeight = 44;
    public int maximizedHeight = 207;

    internal bool muted;
    internal int windowWidth;
    internal int windowHeight;
    internal WorldMap worldMap;
    internal UpgradeScreen upgradeScreen;
    internal ChatWindow chatWindow;
    internal bool minimized = true;
    internal bool friendsEnabled;

    public void SetMainMenu(MainMenu menu)
    {
    }

    public void SetMultiplayer(Multiplayer multiplayer)
    {
    }

    public void SetPreChat()
    {
        if (chatWindow == null)
        {
            // The window is created once and kept, so later calls only resize it.
            chatWindow = NGUITools.AddChild(gameObject, chatWindowPrefab.gameObject).GetComponent<ChatWindow>();
            chatWindow.SetFriendList(this);
        }
        Resize();
    }

    public void JoinChat(string nickname)
    {
        SetPreChat();
        chatWindow.Join(nickname);
    }

    public void EnableFriends()
    {
        friendsEnabled = true;
        UpdateFriendSupported();
    }

    public void UpdateFriendSupported()
    {
        bool supported = Session.IntegrationService != null && Session.IntegrationService.IsFriendsSupported();
        NGUITools.SetActive(friendsPanel.gameObject, friendsEnabled && supported);
        // The invite button depends only on support, not on friendsEnabled.
        NGUITools.SetActive(inviteButton, supported);
    }

    public void Maximize()
    {
        minimized = false;
        Resize();
    }

    public void Minimize(bool mute = true)
    {
        minimized = true;
        muted = mute;
        Resize();
    }

    public void Resize()
    {
        // When maximized, the height is a third of the scaled screen height, capped at
        // maximizedHeight: a screen of 900 with resizeKoef 1 gives 300, which is capped to 207.
        windowHeight = minimized ? minimizedHeight : Mathf.Min(maximizedHeight, (int)(GuiBase.screenHeight / GuiBase.resizeKoef / 3));
        if (chatWindow != null)
        {
            chatWindow.Resize();
        }
    }
}
