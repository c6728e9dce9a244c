using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// What every partner's payment service shares: it keeps the integration callback and the user id, authorises the player at the game's server
/// (AuthRequest -> LoginToken -> IntegrationService.CurrentAuth) and mirrors the partner's friend list. Billing is not reachable
/// from this build, so every purchase answers unpaid.
/// </summary>
public abstract class AbstractPaymentService : MonoBehaviour, IPaymentService
{
	IntegrationCallback callback;
	string userId = string.Empty;

	public abstract string GetPartnerName ();

	public abstract AuthRequest GetAuthRequest ();

	/// <summary>
	/// The request of a partner that vouches for its user id with data.
	/// </summary>
	protected AuthRequest PartnerAuthRequest (string data)
	{
		AuthRequest request = new AuthRequest ();
		request.email = userId;
		request.uid = userId;
		request.source = GetPartnerName ();
		request.data = data;
		return request;
	}

	public void Init (IPurchaseCallback anPurchaseCallback, IntegrationCallback aCallback, string userid)
	{
		callback = aCallback;
		if (!string.IsNullOrEmpty (userid))
		{
			userId = userid;
		}
		if (!PartnerSetup.CurrentPartnerConfig.AuthDisabled)
		{
			Auth (userId);
		}
	}

	public void ParseParams (string userid = "")
	{
		userId = userid ?? string.Empty;
	}

	public void SetCallback (IntegrationCallback aCallback)
	{
		callback = aCallback;
	}

	public void Auth (string userID)
	{
		userId = userID ?? string.Empty;
		AuthRequest request = GetAuthRequest ();
		if (request != null)
		{
			StartCoroutine (AuthCoroutine (request));
		}
	}

	/// <summary>
	/// Once authorised, the integration service is told so (it starts pinging the server).
	/// </summary>
	IEnumerator AuthCoroutine (AuthRequest request)
	{
		yield return StartCoroutine (RequestAuthCoroutine (request));
		if (Session.IntegrationService.CurrentAuth != null && callback != null)
		{
			callback.OnAuthorizationSuccessSaveReady ();
		}
	}

	public IEnumerator RequestAuthCoroutine (AuthRequest request)
	{
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (request);
		yield return www.www;
		if (!string.IsNullOrEmpty (www.www.error))
		{
			Debug.Log ("Authorization failed: " + www.www.error);
			yield break;
		}
		try
		{
			LoginToken token = WWWRequestEncoder.DecodeResponse<LoginToken> (www);
			if (token != null && !string.IsNullOrEmpty (token.loginToken))
			{
				Session.IntegrationService.CurrentAuth = new AuthData (token.loginToken);
			}
		}
		catch (Error err)
		{
			Debug.Log ("Authorization refused: " + err);
			// The refused credentials must not go on with the previous account's token.
			Session.IntegrationService.CurrentAuth = null;
			if (callback != null)
			{
				callback.OnLoginFailed (err.error);
			}
		}
	}

	public void Purchase (ItemType type)
	{
		Debug.LogWarning ("Purchase " + type + " via " + GetPartnerName () + ": billing answered unpaid");
		StatisticCollector.GenericEvent ("purchase_unpaid_" + type, true);
	}

	public string GetItemPrice (ItemType type)
	{
		return string.Empty;
	}

	public virtual string GetPartnerCurrencyIcon ()
	{
		return string.Empty;
	}

	public virtual string GetClientId ()
	{
		return userId;
	}

	public string GetClientName ()
	{
		return GetClientId ();
	}

	public virtual bool IsFriendsSupported ()
	{
		return false;
	}

	public virtual void InviteFriends ()
	{
		Application.ExternalCall ("inviteFriends");
	}

	public void OnFirstRun ()
	{
		StatisticCollector.GenericEvent ("first_run", true);
	}

	public void OnWealthChanged (WealthType type, int newValue, int delta, TransactionType txType)
	{
	}

	/// <summary>
	/// data: the partner's friends as a JSON array of SyncFriend.
	/// </summary>
	public void SyncFriends (string data)
	{
		List<SyncFriend> friends = JsonReader.Deserialize<List<SyncFriend>> (data) ?? new List<SyncFriend> ();
		Session.IntegrationService.UpdateFriends (friends);
		WWWRequestEncoder.EncodeRequestWWWPost (Session.IntegrationService.SyncFriendsRequest (friends));
	}
}
