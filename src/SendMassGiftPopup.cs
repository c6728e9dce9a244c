/*
 * An in-game popup type with a ReloadFriends member.
 */
using System;

public class SendMassGiftPopup : IngamePopup
{
    public void ReloadFriends()
    {
        throw new NotImplementedException();
    }
}
