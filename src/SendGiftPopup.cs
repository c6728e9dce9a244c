using UnityEngine;

public class SendGiftPopup : IngamePopup
{
    public UILabel friendNameLabel;

    internal FriendInfo friendInfo;

    public void SetFriendInfo(FriendInfo info)
    {
        friendInfo = info;
        friendNameLabel.text = info.name;
    }
}
