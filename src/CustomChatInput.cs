using UnityEngine;

public class CustomChatInput : UIInput
{
    internal string nickname;

    public void Join(string nick)
    {
        nickname = nick;
        Debug.Log("Chat joined as " + nick);
    }
}
