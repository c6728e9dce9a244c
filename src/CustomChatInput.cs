/*
 * Chat input field whose Join only logs the nickname.
 */
using UnityEngine;

public class CustomChatInput : UIInput
{
    public void Join(string nick)
    {
        Debug.Log("Chat joined as " + nick);
    }
}
