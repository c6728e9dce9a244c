/// <summary>
/// Shows the name of the friend a gift goes to.
/// </summary>
public class SendGiftPopup : IngamePopup
{
    public UILabel friendNameLabel;

    public void SetFriendInfo(FriendInfo info)
    {
        friendNameLabel.text = info.name;
    }
}
