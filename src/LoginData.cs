using System.Collections.Generic;

/// <summary>
/// What the session learned at login: pending bonuses and when gifts may be sent again.
/// </summary>
public class LoginData
{
	public List<BonusResponse> bonuses = new List<BonusResponse> ();
	public Timer giftTimer;

	public bool CanGiftsBeSentInGeneral
	{
		get { return Session.IntegrationService != null && Session.IntegrationService.IsFriendsSupported () && Session.IntegrationService.GetFriends ().Count > 0; }
	}

	public bool CanGiftsBeSentNow
	{
		get { return CanGiftsBeSentInGeneral && (giftTimer == null || giftTimer.IsEnded ()); }
	}
}
