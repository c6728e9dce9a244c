/*
 * Contract for a partner payment and social integration: setup with purchase and integration
 * callbacks, user authorization, item purchases and prices, friends and invites, and reporting
 * wealth changes. RequestAuthCoroutine returns an IEnumerator, so it can be run as a Unity
 * coroutine.
 */
using System.Collections;

public interface IPaymentService
{		
	void InviteFriends();
	string GetPartnerCurrencyIcon();
	string GetPartnerName();
	IEnumerator RequestAuthCoroutine(AuthRequest request);
	AuthRequest GetAuthRequest();
	void Auth(string userID);
	void Init (IPurchaseCallback anPurchaseCallback, IntegrationCallback aCallback, string userid);
	void Purchase(ItemType type);
	void OnFirstRun();
	void SyncFriends(string data);
	void SetCallback(IntegrationCallback aCallback);
	string GetClientId();
	string GetClientName();
	string GetItemPrice(ItemType type);
	void OnWealthChanged(WealthType type, int newValue, int delta, TransactionType txType);
	bool IsFriendsSupported();
	void ParseParams(string userid = "");
}
