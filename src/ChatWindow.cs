/*
 * Sizes and drives a chat panel that shares its width and height with a FriendList. SetFriendList
 * must supply that list before PlaySound or Resize, which read its mute flag and window size. Join
 * passes the nickname to the chat input once per window.
 */
using System;
using UnityEngine;

public class ChatWindow : MonoBehaviour
{
    public UITextList textList;
    public CustomChatInput chatInput;
    public Transform titleBar;
    public Transform windowBg;
    public Transform InputBg;
    public Transform InputText;
    public Transform ChatLog;
    public Transform DarkBg;
    public int padding = 10;
    public AudioClip sendSound;
    public AudioClip newMessageSound;
    internal FriendList friendList;
    bool joined;


    void Awake() {
        ChatLog.GetComponent<UILabel>().text = Localization.Localize("ChatTutorial");
    }

    internal void PlaySound(SoundType soundType)
    {
        // Nothing plays while the friend list is muted; an unlisted SoundType value throws.
        if (!friendList.muted)
        {
            switch (soundType)
            {
                case SoundType.Send:
                    NGUITools.PlaySound(sendSound);
                    break;
                case SoundType.Recieve:
                    NGUITools.PlaySound(newMessageSound);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("soundType");
            }
        }
    }

    public enum SoundType
    {
        Send,
        Recieve,
    }

    internal void SetFriendList(FriendList friends)
    {
        // A null argument leaves the current friend list in place.
        if (friends != null)
        {
            friendList = friends;
        }
    }

    internal void Resize()
    {
        // Width is the screen width in UI units, for example 1920 / 1.5 = 1280, but on the world
        // map the raw screen width is used instead.
        var friendListWidth = (int)(GuiBase.screenWidth / GuiBase.resizeKoef);
        if (friendList.worldMap != null)
        {
            friendListWidth = GuiBase.screenWidth;
        }

        friendList.windowWidth = friendListWidth;
        transform.localPosition = new Vector3(0, 0, 0);
        windowBg.localScale = new Vector2(friendList.windowWidth, friendList.windowHeight);
        InputBg.localScale = new Vector2(friendList.windowWidth, 44);
        InputText.GetComponent<UILabel>().lineWidth = friendList.windowWidth - padding * 2;

        var chatInputCollider = chatInput.GetComponent<BoxCollider>();
        chatInputCollider.size = new Vector2(friendList.windowWidth, 44);
        // Collider centers sit at half their size, so each box spans out from the widget's corner
        // rather than around it.
        chatInputCollider.center = new Vector2(chatInputCollider.size.x/2, chatInputCollider.size.y/2);

        var textListCollider = textList.GetComponent<BoxCollider>();
        // The text list fills the window above the 44-unit input row: with a window height of 300
        // its box is 256 high, centered at y 128 + 44 = 172.
        textListCollider.size = new Vector2(friendList.windowWidth, friendList.windowHeight - chatInputCollider.size.y);
        textListCollider.center = new Vector2(textListCollider.size.x / 2, textListCollider.size.y / 2 + chatInputCollider.size.y);

        DarkBg.localScale = new Vector2(friendList.windowWidth, friendList.windowHeight - 44);

        ChatLog.GetComponent<UILabel>().lineWidth = friendList.windowWidth - padding * 2;

        textList.maxHeight = textListCollider.size.y;
        textList.maxWidth = friendList.windowWidth - padding * 2;

    }

    public void Join(string nickname)
    {
        // Repeated calls after the first only log.
        if (!joined)
        {
            Debug.Log("Join chat!");
            chatInput.Join(nickname);
            joined = true;
        }
        else
        {
            Debug.Log("Already Join chat!");
        }
    }
}
