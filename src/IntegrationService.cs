/*
 * Acts as the game's single gateway to the backend. It picks a lobby server, builds a partner
 * payment service and waits for that service to supply authorisation, then compares local and
 * server save hashes to decide which save to use before telling the registered callback the save
 * is ready. Each outgoing request is wrapped with the current auth data and sent from a coroutine,
 * so most public methods return at once and deliver results through lambdas. Wealth is held in a
 * ServerSynchronizedWealth object stored in PlayerPrefs under keys suffixed with the client id;
 * Consume, Add and GiveEnchant report changes to the server, and reports that fail are queued for
 * a retry loop that runs every 10 seconds. Init must run before most other calls, because it
 * creates the payment service and sets the callback they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mime;
using System.Text;
using System.Xml.Serialization;
using JsonFx.Json;

using UnityEngine;
using System.Linq;

/// <summary>
/// Plays three roles: a singleton component, the PlayerWealth store that forwards to playerWealth,
/// and the IntegrationCallback handed to the payment service. Most callback methods are passed on
/// to the callback given to Init, but OnAuthorizationSuccessSaveReady starts the ping loop here
/// instead of forwarding.
/// </summary>
public class IntegrationService : SingletonScript, PlayerWealth, IntegrationCallback
{
	// Integration service is a singleton. All client calls go through it
	
	public TextAsset publicKey;

	/// <summary>
	/// Holds the pending bonus list that the popup code drains one entry at a time, and the gift
	/// timer that GiveGiftRequest resets.
	/// </summary>
	public LoginData LoginData = new LoginData ();
	public GameObject MergeDialog;
	/// <summary>
	/// Null means not authorised. Request builders check it before calling WrapRequest, and
	/// WrapRequest throws when it is null; ReInitPayments clears it so that a new authorisation is
	/// awaited.
	/// </summary>
	public AuthData currentAuth;

	internal bool EnqueOnlineSave;

	/// <summary>
	/// Non-null only while matchmaking or a multiplayer game is running; QueueSize reads 0 when it
	/// is null.
	/// </summary>
	MultiplayerState multiplayerState;

	/// <summary>
	/// Set once the save source is decided or authorisation has given up. It also ends the waiting
	/// loop at the start of InitSystemCoroutine.
	/// </summary>
	bool ready;

	/// <summary>
	/// ManualInit creates a default instance, and the first Init replaces it with the copy read
	/// from PlayerPrefs under the "wealth" key.
	/// </summary>
	ServerSynchronizedWealth playerWealth;
	internal IPaymentService paymentService;
	DefaultPurchaseCallback defaultPurchaseCallback = new DefaultPurchaseCallback ();


	IntegrationCallback callback;
	bool initialized;
	int lastChatPos;
	/// <summary>
	/// Keeps localSaveHash and remoteSaveHash, the hash of the last server save this client knew
	/// about. The two hashes drive every branch of the save reconciliation, and the state is
	/// persisted under "saveInfo".
	/// </summary>
	SaveProgressState saveState = new SaveProgressState ();
	/// <summary>
	/// The queue of wealth transactions that have not been reported to the server yet, persisted
	/// under "wealthTransactions".
	/// </summary>
	TransactionContainer transactionContainer = new TransactionContainer ();
	/// <summary>
	/// Lets only one SaveProgressCoroutine talk to the server at a time; each later call spins
	/// until this flag is cleared.
	/// </summary>
	bool savingProgress;
	/// <summary>
	/// Set when the local save threw InvalidSaveException. Branches that would otherwise start from
	/// nothing then ask the callback to load a backup.
	/// </summary>
	bool localSaveBroken;
	/// <summary>
	/// Keeps ReportPaymentsCoroutine to a single loop, even though InitSystemCoroutine runs again
	/// after ReInitPayments.
	/// </summary>
	bool reportingPayments;

	/// <summary>
	/// Friends keyed by uid; UpdateFriends keeps it in step with the server list.
	/// </summary>
	internal Dictionary<string, FriendInfo> ourFriends;
	List<GiftResponse> currentGifts;
	internal bool shownGiftPopup;
	internal bool GotAtLeastOneFriendInfo;
	/// <summary>
	/// Static, so the mass gift prompt is offered at most once per run, whatever scenes or
	/// instances come after.
	/// </summary>
	static bool shownMassGiftRequest = false;

	/// <summary>
	/// Returns false before Init has created a payment service.
	/// </summary>
	public bool IsFriendsSupported ()
	{
		if (paymentService == null)
		{
			return false;
		}
		return paymentService.IsFriendsSupported ();
	}

	/// <summary>
	/// Has no null check, so it needs Init to have created the payment service first.
	/// </summary>
	public string GetPartnerCurrencyIcon ()
	{
		return paymentService.GetPartnerCurrencyIcon ();
	}

	/// <summary>
	/// When no gifts have arrived, this returns a new empty list each time, so items added to that
	/// list are not kept; use AddGifts instead.
	/// </summary>
	public List<GiftResponse> CurrentGifts
	{
		get { return currentGifts ?? new List<GiftResponse> (); }
		set { currentGifts = value; }
	}

	protected override void ManualInit ()
	{
		playerWealth = new ServerSynchronizedWealth ();
	}

	public bool Ready {
		get { return ready; }
		set { ready = value; }
	}

	public AuthData CurrentAuth {
		get { return currentAuth; }
		set { currentAuth = value; }
	}

	/// <summary>
	/// Returns an empty string before Init, so price labels can be drawn before the payment service
	/// exists.
	/// </summary>
	public string GetItemPrice (ItemType type)
	{
		if (paymentService == null)
		{
			return string.Empty;
		}
		return paymentService.GetItemPrice (type);
	}

	/// <summary>
	/// Only the instance that wins RegisterSingleton becomes Session.IntegrationService, but the
	/// anchor loop starts on every instance.
	/// </summary>
	void Awake ()
	{
		if (RegisterSingleton ())
		{
			Session.IntegrationService = this;
		}
		StartCoroutine (UpdateAnchors ());
	}

	/// <summary>
	/// Runs for the life of the object, calling UIOptimizedAnchor.OnResize every 3 seconds.
	/// </summary>
	IEnumerator UpdateAnchors ()
	{
		while (true)
		{
			yield return new WaitForSeconds (3);
			UIOptimizedAnchor.OnResize ();
		}
	}

	/// <summary>
	/// Swaps in a new payment service for another uid. Clearing currentAuth and ready makes
	/// InitSystemCoroutine wait again for the new service to authorise. It uses the callback, so
	/// Init must have run before this.
	/// </summary>
	public void ReInitPayments (string uid)
	{
		Destroy (GetComponent<AbstractPaymentService> ());
		currentAuth = null;
		ready = false;
		paymentService = PaymentSystemFactory.CreatePaymentService (gameObject, defaultPurchaseCallback, this, uid, true);
		paymentService.ParseParams (uid);
		paymentService.Init (defaultPurchaseCallback, this, uid);
		callback.OnPaymentSystemInit ();
		InitSystem ();
	}

	/// <summary>
	/// Only acts when Master is true. The first call builds everything. Later calls, such as after
	/// a scene change, reuse the existing service and only move the callback, reporting the save as
	/// ready at once because it was already reconciled.
	/// </summary>
	public void Init (IntegrationCallback aCallback)
	{
		if(Master)
		{
		if (initialized)
		{
			callback = aCallback;
			// The payment service reports to the new callback directly from now on, not through
			// this object.
			paymentService.SetCallback (aCallback);
			aCallback.OnAuthorizationSuccessSaveReady ();

			//show gifts if there is a popupReady; a popup of the scene before went with it
			shownGiftPopup = false;
			ShowGiftsAndBonusesPopup ();
		}
		else
		{
			initialized = true;
			callback = aCallback;
			Debug.LogWarning ("Integration service registered");
			// The payment service is created before the prefs are read because GetPrefsKeyFor
			// appends its client id. Reading first would use keys with no suffix.
			paymentService = PaymentSystemFactory.CreatePaymentService (gameObject, defaultPurchaseCallback, this, string.Empty, false);
			paymentService.ParseParams (string.Empty);
			playerWealth = ReadPrefs<ServerSynchronizedWealth> ("wealth");
			transactionContainer = ReadPrefs<TransactionContainer> ("wealthTransactions");
			paymentService.Init (defaultPurchaseCallback, this, string.Empty);
			callback.OnPaymentSystemInit ();
			InitSystem ();

			//show gifts if there is a popupReady
			ShowGiftsAndBonusesPopup ();
		}
		}
	}

	/// <summary>
	/// Only for the "NOPAY" partner: reads play.url from a folder relative to Application.dataPath,
	/// with a different relative step on macOS and Windows players, and opens the address it
	/// contains.
	/// </summary>
	void OnApplicationQuit ()
	{
		Debug.Log ("OnApplicationQuit");
		if (paymentService.GetPartnerName () == "NOPAY")
		{
			string path = Application.dataPath;
			if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				path += "/../../";
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				path += "/../";
			}
			string nopayUrl = File.ReadAllText (path + "play.url");
			Application.OpenURL (nopayUrl);
		}
	}

	/// <summary>
	/// Adds auth data to a request. It throws when not authorised, which is why most builders below
	/// return null before calling it.
	/// </summary>
	internal void WrapRequest (Request request)
	{
		if (currentAuth == null)
		{
			throw new Exception ("Auth is null while wraping request: " + request);
		}
		currentAuth.WrapRequest (request);
	}

	void OnDisable ()
	{
		if(Master)
		{
			return;
		}
	}

	/// <summary>
	/// The hash is replaced only when a non-empty one is passed. Wealth, pending transactions and
	/// save state are written together, so they stay consistent after a restart.
	/// </summary>
	public void SaveCurrentState (string hash = "")
	{
		if (!string.IsNullOrEmpty (hash))
		{
			saveState.localSaveHash = hash;
		}
		SaveToPrefs ("wealth", playerWealth);
		SaveToPrefs ("wealthTransactions", transactionContainer);
		SaveToPrefs ("saveInfo", saveState);
	}

    public IPaymentService PaymentService {
        get { return paymentService; }
        set { paymentService = value; }
    }

    /// <summary>
    /// The callback runs only on success. A null request, a failed encoding or a network error ends
    /// the coroutine without calling back, so callers that need to react to failure cannot rely on
    /// this method.
    /// </summary>
    protected IEnumerator SendPostRequest (Request request, Action<WWWRequest> callback)
	{
		if(request == null)
		{
			yield break;
		}
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (request);
		if (www == null)
		{
			yield break;
		}
		yield return www.www;

		if (!String.IsNullOrEmpty (www.www.error))
		{
			Debug.Log ("Failed to process request to " + request.url + " error:" + www.www.error);
			yield break;
		}
		callback (www);
	}
	
	/// <summary>
	/// Unlike SendPostRequest, this reports failure: failed gets null when encoding fails and gets
	/// the response when the network reports an error.
	/// </summary>
	public IEnumerator SendPostRequestArray <T> (Request request, List<T> list, Action<WWWRequest> callback, Action<WWWRequest> failed)	
	{
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPostArray (request, list);
		if (www == null)
		{
			failed (null);
			yield break;
		}
		yield return www.www;

		if (!String.IsNullOrEmpty (www.www.error))
		{
			Debug.Log ("Failed to process request to " + request.url + " error:" + www.www.error);
			Debug.Log ("Data:" + www.www.text);
			failed (www);
			yield break;
		}
		callback (www);
	}

	protected IEnumerator SendPostRequestBytes (Request request, ResponseCallback callback)
	{
		// Parameter is a callback
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (request);
		yield return www.www;
		if (!String.IsNullOrEmpty (www.www.error))
		{
			Debug.Log ("Failed to process request to " + request.url + " error:" + www.www.error + " data:" + www.www.text);
			callback (www);
			yield break;
		}
		callback (www);
	}

	/// <summary>
	/// Writing is refused while GameLogic.WasHacked is set. JsonHelper.SaveRandom is set before
	/// serialising, and ReadPrefs sets the same value before deserialising. Encryption is applied
	/// only when GlobalSetup.EncryptWealth is on.
	/// </summary>
	void SaveToPrefs<T> (string key, T data)
	{
		if(GameLogic.WasHacked)
		{
			Debug.LogError ("Cannot save " + typeof(T).Name + " while hacking");
			return;
		}
		JsonHelper.SaveRandom = GlobalSetup.WealthKey;
		string json = Encryption.Serialize (data);
		PlayerPrefs.SetString (GetPrefsKeyFor (key), GlobalSetup.EncryptWealth ? Encryption.Encrypt (json) : json);
	}

	public void InitSystem ()
	{
		StartCoroutine (InitSystemCoroutine ());
	}

	/// <summary>
	/// Decides which save to use. It waits for authorisation, loads the local save, then asks the
	/// server for its save info and compares three hashes: the local save, the last known server
	/// save, and the current server save. Each branch ends by setting Ready, by loading the server
	/// save, by asking the callback to load a backup, or by showing the merge dialog.
	/// </summary>
	IEnumerator InitSystemCoroutine ()
	{
		saveState = ReadPrefs<SaveProgressState> ("saveInfo");

		// Waits until the Timer built with 6 ends, auth arrives, or Ready is set by someone else,
		// checking once per frame.
		Timer authTimeout = new Timer (6);
		while (!authTimeout.IsEnded () && currentAuth == null && !Ready)
		{
			yield return null;
		}


		// When the partner config disables auth, missing auth is expected and the code goes on to
		// the local-only path below.
		if (currentAuth == null && !PartnerSetup.CurrentPartnerConfig.AuthDisabled)
		{
			Session.Log (Localization.Localize ("ServerAuthorizationFailed"));
			callback.OnConnectionFailed ("Failed to authorize");
			Ready = true;
			yield break;
		}


		StatisticCollector.PlayerAuthorized (currentAuth, saveState, playerWealth.Get(WealthType.RUBIES), paymentService.GetPartnerName ());

		// HasSave is checked before the local save is loaded, so OnFirstRun fires only when no
		// save exists on the device.
		if (!SessionPlayer.HasSave ())
		{
			paymentService.OnFirstRun ();
		}	

		SessionPlayer localProgress = null;
		string localDescription = string.Empty;
		// A null save clears the local hash, so the later branches treat the device as having no
		// local save. A broken save does the same but also sets localSaveBroken.
		try
		{
			localProgress = Session.LoadSave ();
			localDescription = SessionPlayer.LoadDescription (string.Empty);
			if (localProgress == null)
			{
				Session.Log ("Clearing local save");
				saveState.localSaveHash = null;
			}
		}
		catch (InvalidSaveException e)
		{
			Debug.LogError (e);
			Session.ShowMessageBox (Localization.Localize (e.error));
			localSaveBroken = true;
			saveState.localSaveHash = null;
		}

		// start payments checking, once: ReInitPayments runs this again
		if (!PartnerSetup.CurrentPartnerConfig.AuthDisabled && !reportingPayments)
		{
			reportingPayments = true;
			StartCoroutine (ReportPaymentsCoroutine ());
		}
		// With auth disabled, the server is never asked: the local save counts as final.
		if (PartnerSetup.CurrentPartnerConfig.AuthDisabled)
		{
			LoadLocalSave ();
			callback.OnAuthorizationSuccessSaveReady ();
			yield break;
		}

		// Falls back to a description built from the loaded save, which is sent with the
		// statistics in every branch.
		if (localDescription == null && localProgress != null)
		{
			localDescription = localProgress.GetPackedNiceDescription ();
		}
		// SendPostRequest calls this only on success, so a network error leaves Ready false here
		// until something else sets it.
		StartCoroutine (SendPostRequest (SaveInfoRequest (), req =>
		{
			try
			{
				var info = WWWRequestEncoder.DecodeResponse<SaveLogInfo> (req);
				Debug.LogWarning ("Remote server version:" + info.format);

				string newFormat;
				string serverSaveHash = info.saveHash;
				// A server save in a format this client cannot read is treated as no server save
				// from here on.
				if (!SessionPlayer.IsValidSaveVersion (info.format, out newFormat))
				{
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "invalid_save_version");
					info = null;
				}

				Debug.LogWarning ("Log info:" + info);
				Debug.LogWarning ("Local save info:" + saveState.localSaveHash);

				// Case 1: no local hash and no readable server save. This leads to the backup when
				// the local save was broken, and otherwise to a fresh start.
				if (string.IsNullOrEmpty (saveState.localSaveHash) && info == null)
				{
					if (localSaveBroken)
					{
						StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "local_save_broken");
						Session.Log ("Local save is broken and no remote save, lets try to load backup");
						callback.OnLoadFromBackup ();
						return;
					}
					Session.Log ("No saves at all, start from scrach");
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "no_both_saves");
					LoadLocalSave ();
					callback.OnAuthorizationSuccessSaveReady ();
					return;
				}

				// Case 2: no local hash but a server save exists, so the server save is downloaded
				// and used.
				if (string.IsNullOrEmpty (saveState.localSaveHash) && info != null)
				{
					Session.Log ("No local save - try to load Server save");
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "no_local_save");

					// Load from server

					LoadServerSave (info);
					return;
				}

				// Есть ли сохранение на сервере, еще не связанный с нашим
				// Nav znas, meklējam vai ir progress uz servera
				bool serverWins = info != null && info.saveHash == "overwrite" ||
					(info != null && !HasLocalProgress && HasRemoteProgress (info));

				// Server overwrites local, lets do it
				if (serverWins)
				{
					// Reached when the server hash is the literal "overwrite", or when nothing
					// changed locally since the last sync but the server has moved on. For
					// example, local "A", last known "A", server "B" gives no local progress and
					// new remote progress, so the server save wins.
					Session.Log ("Server -> Local");
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "has_remote_progress");
					LoadServerSave (info);
					return;
				}

				// True when there is no readable server save, or when the local hash differs from
				// the last known one while the server still holds that last known save. For
				// example, local "C", last known "A", server "A": the local save is pushed, with
				// overwrite set only when there was no server info.
				bool wasChangesLocally = info == null || (saveState.remoteSaveHash != saveState.localSaveHash && info.saveHash == saveState.remoteSaveHash);

				// Local is authoritative
				if (wasChangesLocally)
				{
					Session.Log ("Local->Server");
					Session.LoadSave ();
					Session.SaveToServer (info == null, false, false);
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "save_local_progress");
					callback.OnAuthorizationSuccessSaveReady ();
					Ready = true;
					return;
				}

				// We don't localy have changes, but remote is different from last save

				if (!HasRemoteProgress (info))
				{
					// The server hash matches the last known one and the local save has no pending
					// changes, so the local save stays.
					Session.Log ("Use Local save (no newer save on server)");
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "no_changes");
					LoadLocalSave (); // No changes at all, load local
					callback.OnAuthorizationSuccessSaveReady ();
					return;
				}

				// Now we are doomed
				// We have local changes we nave newer save on server


				if (HasLocalProgress && HasRemoteProgress (info))
				{
					// Both sides changed since the last sync, for example local "C", last known
					// "A", server "B". The player chooses a side in the merge dialog.
					StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "merge_dialog");
					Debug.LogError ("Local save hash: " + saveState.localSaveHash + "(" + localDescription + ") Remote server hash: " + info.saveHash + " (" + info.description + ") last known server hash: " + saveState.remoteSaveHash);

					StartCoroutine (ShowMergeDialog (localProgress, localDescription, info));
					return;
				}

				// Not expected to be reached after the checks above; it is only logged, and Ready
				// stays as it was.
				StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, serverSaveHash, localDescription, "unknown_case");

				Session.LogError ("Unknown case");
			}
			catch (Error err)
			{
                // The server has no save for this account, so the local save is kept as it is.
                if (err.error == "NoSavesFound")
                {
                    Ready = true;
                    StatisticCollector.SaveInfo (saveState.localSaveHash, saveState.remoteSaveHash, string.Empty, localDescription, "no_remote_save");

                    callback.OnAuthorizationSuccessSaveReady ();
                    return;
                }
                Debug.LogError ("Error while checking current save info:" + err);
				Ready = true;
				callback.OnAuthorizationSuccessSaveReady ();
			}
			catch(Exception ex)
			{
				// Ready is set before rethrowing so that the wait loop and anyone polling Ready do
				// not hang.
				Debug.LogError ("Exception:" + ex);
				Ready = true;
				throw;
			}
		}));
	}

	/// <summary>
	/// The request builder does not check auth, so calling this before authorisation throws through
	/// WrapRequest.
	/// </summary>
	public void StartFriendsRequest ()
	{
		StartCoroutine (SendPostRequest (GetGetFriendsRequest (), req =>
		{

			try
			{
				var response = WWWRequestEncoder.DecodeResponse<GetFriendsResponse> (req);
				foreach (var friend in response.friends)
				{
					Debug.Log ("Friend:" + friend);
				}
                UpdateFriends(response.friends);
			}
			catch (Exception)
			{
				throw;
			}
		}));
	}

	/// <summary>
	/// The gift timer restarts as soon as the request is started, not when the server answers, and
	/// the empty callback ignores the response.
	/// </summary>
	public void GiveGiftRequest (List<FriendInfo> friends, GiftType giftType)
	{
		StartCoroutine (SendPostRequest (GetGiftRequest (friends, giftType), req =>
		{
		}));

		Debug.Log ("AFTER GIFT SENT: " + RubySetup.GiftsInterval);
		LoginData.giftTimer = new Timer (RubySetup.GiftsInterval);
	}

	/// <summary>
	/// responseCallback also receives a null response. GotAtLeastOneFriendInfo is set only when a
	/// response was decoded. Error exceptions are logged and the callback is skipped.
	/// </summary>
	public void GetFriendInfo (FriendInfo friend, Action<FriendInfoResponse> responseCallback)
	{
		StartCoroutine (SendPostRequest (GetGetFriendInfoRequest (friend.uid, paymentService.GetPartnerName ()), req =>
		{
			try
			{
				var response = WWWRequestEncoder.DecodeResponse<FriendInfoResponse> (req);
				if (response != null)
				{
					if (response.livesAmount < RubySetup.MaxLives)
					{
					}
					GotAtLeastOneFriendInfo = true;
				}
				responseCallback (response);

				Debug.LogError ("Received friend info: " + friend);
			}
			catch (Error err)
			{
				Debug.LogError ("Failed to receive friend info: " + friend + " error:" + err);
			}
		}));
	}

	Request GetGetFriendInfoRequest (string uid, string source)
	{
		GetFriendInfoRequest request = new GetFriendInfoRequest (uid, source);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Only a completed bonus is queued for a popup. The page is told "OK" whenever a response
	/// arrives, but not when the request fails.
	/// </summary>
	public void ReportBonus (string bonusId)
	{
		StartCoroutine (SendPostRequest (GetBonusRequest (bonusId), www =>
		{
			BonusResponse bonusResponse = 
				WWWRequestEncoder.DecodeResponse<BonusResponse> (www);
			if(bonusResponse.completed)
			{
				LoginData.bonuses.Add (bonusResponse);
				ShowGiftsAndBonusesPopup ();
			}
			ReportBonusResponse ();
		}));
	}

	/// <summary>
	/// Removes the bonus only when ApplyBonusOnStartup says it may be dropped. For chained daily
	/// bonuses it has already been removed when the popup opened, so this removal finds nothing.
	/// </summary>
	static void OnCollectBonusResponse (BonusResponse bonusResponse)
	{
		if(ApplyBonusOnStartup (bonusResponse))
		{
			Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
		}
	}

	/// <summary>
	/// Shows at most one popup at a time, in priority order: the first pending bonus, then the
	/// first received gift, then a single mass gift prompt per run. Each popup's close action
	/// clears shownGiftPopup and calls this method again, so queued items appear one after another.
	/// </summary>
	internal void ShowGiftsAndBonusesPopup (Transform prevPopupTransform = null)
	{
		// Passed to every popup as its close action; it is what moves the chain on to the next
		// item.
		Action recheckGiftsAndBonuses = () =>
		{
			shownGiftPopup = false;
			ShowGiftsAndBonusesPopup ();
		};
        
		// Nothing is shown while a battle is running. The items stay queued for a later call.
		if(The.gameLogic != null && The.gameLogic.GameStarted)
		{
			// we shouldn't show popups in battle
			return;
		}
		// One popup at a time: the next waits until this one closes.
		if(shownGiftPopup)
		{
			return;
		}
		
		// Bonuses always go before gifts. Only index 0 is looked at, and the shown entry is
		// removed at once, so the next call finds the following bonus.
		if (Session.IntegrationService.LoginData.bonuses.Count > 0)
		{
			BonusResponse bonusResponse = Session.IntegrationService.LoginData.bonuses [0];
			switch (bonusResponse.bonusType)
			{
			case BonusType.PER_DAY_CHAINED:
				shownGiftPopup = true;
				// On close, the bonus is applied, for example gold added to the save, before the
				// chain moves on.
				GuiBase.ShowDailyPopup (prevPopupTransform, bonusResponse, () =>
				{
					OnCollectBonusResponse (bonusResponse);
					recheckGiftsAndBonuses ();
				});
				Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
				break;
			case BonusType.PER_DAY:
			case BonusType.ONE_TIME:
				// Reward types not listed here show no popup and leave the bonus at index 0, so it
				// is found again on each call.
				switch (bonusResponse.rewardType)
				{
				case RewardType.RUBIES:
					shownGiftPopup = true;
					GuiBase.ShowBonusRubyPopup (prevPopupTransform, bonusResponse, recheckGiftsAndBonuses);
					Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
					break;
				case RewardType.GOLD:
					shownGiftPopup = true;
					GuiBase.ShowBonusGoldPopup (prevPopupTransform, bonusResponse, recheckGiftsAndBonuses);
					Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
					break;
				case RewardType.LIFE:
					shownGiftPopup = true;
					GuiBase.ShowBonusLifePopup (prevPopupTransform, bonusResponse, recheckGiftsAndBonuses);
					Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
					break;
				case RewardType.ITEM:
					shownGiftPopup = true;
					GuiBase.ShowBonusArtifactPopup (prevPopupTransform, bonusResponse, recheckGiftsAndBonuses);
					Session.IntegrationService.LoginData.bonuses.Remove (bonusResponse);
					break;
				}
				break;
			}
		}
		else if (CurrentGifts.Count > 0)
		{
			// Gifts are handled oldest first; RemoveAt(0) works on the stored list because Count
			// was above zero.
			GiftResponse giftResponse = CurrentGifts [0];
			shownGiftPopup = true;
			GuiBase.ShowReceivedGiftPopup (prevPopupTransform, giftResponse, recheckGiftsAndBonuses);
			Session.IntegrationService.CurrentGifts.RemoveAt (0);
		}
		else if (LoginData.CanGiftsBeSentNow && !shownMassGiftRequest)
		{
			// The static flag is set before the prompt opens, so it is offered at most once per
			// run, even if the player closes it.
			shownMassGiftRequest = true;
			shownGiftPopup = true;
			GuiBase.SendMassGift (prevPopupTransform, recheckGiftsAndBonuses);
		}
	}

	/// <summary>
	/// Runs the ReportBonusResponse function in the hosting page's JavaScript with the argument
	/// "OK".
	/// </summary>
	public void ReportBonusResponse ()
	{
		Application.ExternalEval ("ReportBonusResponse(\"OK\");");
	}

	Request GetBonusRequest (string bonusId)
	{
		BonusRequest request = new BonusRequest (bonusId);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Sends only the uids of the selected friends, together with the partner name and the gift
	/// type.
	/// </summary>
	Request GetGiftRequest (IEnumerable<FriendInfo> friends, GiftType giftType)
	{
		List<string> uids = new List<string> ();
		foreach (FriendInfo friend in friends)
		{
			uids.Add (friend.uid);
		}
		GiftRequest request = new GiftRequest (uids, paymentService.GetPartnerName (), giftType);
		WrapRequest (request);
		return request;
	}

	Request GetGetFriendsRequest ()
	{
		GetFriendsRequest request = new GetFriendsRequest ();
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Merge dialog jau sākas iekš Loaderā
	/// </summary>
	IEnumerator ShowMergeDialog (SessionPlayer localProgress, string localDescr, SaveLogInfo remoteSaveInfo)
	{
		// Waits until the "Loader" level has been left, so the dialog is added to the scene that
		// follows it.
		while (Application.loadedLevelName == "Loader")
		{
			yield return null;
		}

		var popup = NGUITools.AddChild (GuiBase.PanelCenter, MergeDialog).transform;
		popup.localPosition = new Vector3 (0, 0, -100);
		// Button1 describes the local save, using the description text loaded earlier.
		popup.FindChild ("Button1").FindChild("Label").GetComponent<UILabel> ().text = localProgress.GetNiceDescription (SessionPlayer.GetDescriptionFromText (localDescr));
		// In developer builds, Button2 shows the raw server description at once; otherwise a
		// localized "Loading" text stays until the download below replaces it.
		popup.FindChild ("Button2").FindChild("Label").GetComponent<UILabel> ().text = GlobalSetup.Developer ? remoteSaveInfo.description : Localization.Localize ("Loading");

		SessionPlayer serverProgress = null;
		// Downloads the server save only to label Button2; the choice buttons below do not wait
		// for this download.
		StartCoroutine (SendPostRequestBytes (LoadSaveRequest (), responseData =>
		{
			serverProgress = SessionPlayer.LoadProgressFromBytes (remoteSaveInfo.saveHash, responseData.www.bytes);
			if (serverProgress != null)
			{
				popup.FindChild ("Button2").FindChild("Label").GetComponent<UILabel> ().text = serverProgress.GetNiceDescription (SessionPlayer.GetDescriptionFromText (remoteSaveInfo.description));
			}
		}));

		// Keeping the local save pushes it to the server; the dialog is destroyed after the
		// callback has been told.
		UIEventListener.Get (popup.FindChild ("Button1").gameObject).onClick = delegate
		{
			UseLocalSave (remoteSaveInfo);
			Ready = true;
			callback.OnAuthorizationSuccessSaveReady ();
			NGUITools.DestroyImmediate (popup.gameObject);
		};

		// Choosing the server save downloads it again through LoadServerSave.
		UIEventListener.Get (popup.FindChild ("Button2").gameObject).onClick = delegate
		{
			LoadServerSave (remoteSaveInfo);
			Ready = true;
			callback.OnAuthorizationSuccessSaveReady ();
			NGUITools.DestroyImmediate (popup.gameObject);
		};
	}

	/// <summary>
	/// Adopts the current server hash as the last known one, so the following SaveToServer sends a
	/// last-save hash that matches the server and replaces its save with the local one.
	/// </summary>
	void UseLocalSave (SaveLogInfo remoteSaveInfo)
	{
		saveState.remoteSaveHash = remoteSaveInfo.saveHash;
		Session.LoadSave ();
		Session.SaveToServer (true, false, false);
		Ready = true;
	}


	/// <summary>
	/// Downloads the server save and makes it the session save. If the download is empty or cannot
	/// be read, it falls back to a backup when the local save was broken, otherwise to deleting or
	/// re-uploading the local save. Ready is set on every path that gets a response.
	/// </summary>
	void LoadServerSave(SaveLogInfo remoteSaveInfo)
	{
		Request loadSaveRequest = LoadSaveRequest ();
		// LoadSaveRequest returns null without auth; the bytes sender has no null check of its
		// own.
		if(loadSaveRequest == null)
		{
			Debug.Log("loadSaveRequest == null");
			return;
		}
		StartCoroutine (
			SendPostRequestBytes (loadSaveRequest, responseData =>
			{
				Debug.Log ("we don't have local changes but server has new save - download a save");
				try
				{
					var serverProgress = SessionPlayer.LoadProgressFromBytes (remoteSaveInfo.saveHash, responseData.www.bytes);
					// The hash is recorded before the bytes are checked, so even an empty download
					// counts as synced with that server hash.
					saveState.remoteSaveHash = remoteSaveInfo.saveHash;
					if (serverProgress != null)
					{
						Session.Save = serverProgress;
						Session.Log ("Server -> Local");
						serverProgress.SaveProgress (false,false, true, false, true);
						callback.OnAuthorizationSuccessSaveReady ();
					}
					else
					{
						// Nothing could be read from the server: with a broken local save the
						// backup is used, otherwise local progress is deleted and the game starts
						// fresh.
						if (localSaveBroken)
						{
							callback.OnLoadFromBackup ();
						}
						else
						{
							Session.Log ("No Server and Local save");
							SessionPlayer.DeleteLocalProgress ();
							callback.OnAuthorizationSuccessSaveReady ();
						}
					}
					Ready = true;
				}
				catch (Exception e)
				{
					// A server save that cannot be read falls back to the local save, which is
					// then pushed to the server so both sides match again.
					if (localSaveBroken)
					{
						Debug.LogError ("Loading from backup. Exception while reading save from server:" + e);
						callback.OnLoadFromBackup ();
					}
					else
					{
						Debug.LogError ("Loading local progress, since server progress is broken:" + e);
						Session.LoadSave ();
						Session.SaveToServer (true, false, false);
						callback.OnAuthorizationSuccessSaveReady ();
					}
					Ready = true;
				}
			}));
	}

	/// <summary>
	/// True when the server holds a save other than the last one this client knew of, for example
	/// server "B" against a last known "A".
	/// </summary>
	bool HasRemoteProgress (SaveLogInfo remoteSaveInfo)
	{
		return remoteSaveInfo.saveHash != saveState.remoteSaveHash;
	}


	/// <summary>
	/// True when the local save has changed since the last sync, meaning its hash differs from the
	/// last known server hash.
	/// </summary>
	bool HasLocalProgress
	{
		get{ 
			return saveState.localSaveHash != saveState.remoteSaveHash;
		}
	}

	/// <summary>
	/// Waiting players in the matchmaking queue, refreshed by each poll in PlayGame.
	/// </summary>
	public long QueueSize
	{
		get { return multiplayerState != null ? multiplayerState.queueSize : 0; }
	}


	

	/// <summary>
	/// Only marks the service ready; the local save itself was already loaded through
	/// Session.LoadSave in InitSystemCoroutine.
	/// </summary>
	void LoadLocalSave ()
	{
		Ready = true;
	}

	Request LoadSaveRequest ()
	{

		if (currentAuth == null)
		{
			return null;
		}
		LoadSaveRequest request = new LoadSaveRequest ();
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Returns a new T whenever the stored value is missing, badly formatted, does not deserialize,
	/// or sets the hacking flag, so callers never get null.
	/// </summary>
	T ReadPrefs<T> (string key) where T : new()
	{
		string jsonString;
		try
		{
			string prefsKey = GetPrefsKeyFor (key);
			string prefsString = PlayerPrefs.GetString (prefsKey);
			if (string.IsNullOrEmpty (prefsString))
			{
				// No value under the key with the client id suffix, so the key without a suffix is
				// tried.
				prefsString = PlayerPrefs.GetString (key, null);
			}
			jsonString = Encryption.AutoDecryptJson (prefsString);
			if (jsonString == null)
			{
				return new T ();
			}
		}
		catch (FormatException e)
		{
			Debug.Log ("Wrong Prefs format " + e);
			return new T ();
		}
		JsonHelper.SaveRandom = GlobalSetup.WealthKey;
		JsonHelper.CheckSave = true;
		try
		{
			// Remembers whether the hacking flag was already set. The flag is cleared only when
			// this read set it, so an earlier detection is kept.
			bool wasHacked = JsonHelper.WasHacked;
			T t = JsonReader.Deserialize<T> (jsonString);
			if (t == null || JsonHelper.WasHacked)
			{
				if(!wasHacked && JsonHelper.WasHacked)
				{
					JsonHelper.ClearHacking ();
				}
				return new T ();
			}

			return t;
		}
		catch (Exception e)
		{
			// ClearPath is called after a failed deserialize before the default is returned.
			Debug.LogWarning (e);
			JsonHelper.ClearPath ();
			return new T ();
		}
	}

	/// <summary>
	/// Appends the payment service's client id to the key, for example "wealth" with client id "42"
	/// gives "wealth42". Before Init, GetClientId returns an empty string, so the key has no
	/// suffix.
	/// </summary>
	static string GetPrefsKeyFor (string key)
	{
		return string.Format ("{0}{1}", key, Session.IntegrationService.GetClientId ());
	}

	/// <summary>
	/// Every 10 seconds, sends queued transactions when authorised and the network is reachable
	/// (one loop for the whole run, also while ReInitPayments authorises again). It works on a
	/// copy, and only the sent items are removed after success. Transactions queued during the
	/// request stay for the next round.
	/// </summary>
	IEnumerator ReportPaymentsCoroutine ()
	{
		while (true)
		{
			yield return new WaitForSeconds (10);
			if (transactionContainer.transactionQueue.Count == 0 || currentAuth == null)
			{
				continue;
			}
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				continue;
			}
			// The copy is what gets sent, so transactions added while the request runs are not
			// removed below.
			var transactionsCopy = new List<Transaction> (transactionContainer.transactionQueue);
			ReportTransactionsRequest request = GetReportTransactionsRequest (transactionsCopy);
			var www = WWWRequestEncoder.EncodeRequestWWWPostArray (request, transactionsCopy);
			yield return www.www;
			if (!String.IsNullOrEmpty (www.www.error))
			{
				Debug.Log ("Request:" + request + " error: [" + www.www.error + "]");
				continue;
			}
			foreach (Transaction tx in transactionsCopy)
			{
				Debug.Log ("Transaction reported:" + tx.type + "=" + tx.delta);
				transactionContainer.transactionQueue.Remove (tx);
			}
			SaveCurrentState ();
		}
	}

	/// <summary>
	/// Returns null without auth; ReportPaymentsCoroutine only builds a request after checking
	/// currentAuth itself.
	/// </summary>
	ReportTransactionsRequest GetReportTransactionsRequest (List<Transaction> transactionsCopy)
	{
		if (currentAuth == null)
		{
			return null;
		}
		ReportTransactionsRequest request = new ReportTransactionsRequest (transactionsCopy);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// When the network is reachable, this sends the single transaction at once and queues it only
	/// if that send fails. Offline, it queues at once. Either way, ReportPaymentsCoroutine later
	/// sends queued items, and the state is saved so the queue survives a restart.
	/// </summary>
	public void ReportConsume (WealthType resourceType, int value, int balance, TransactionType txType)
	{
		Transaction transaction = new Transaction (resourceType, value, balance, txType);
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			List<Transaction> transactions = new List<Transaction> {transaction};
			Request request = GetReportTransactionsRequest (transactions);
			StartCoroutine (SendPostRequestArray (request, transactions, wwwRequest =>
			{
			}, wwwRequest =>
			{
				transactionContainer.transactionQueue.Add (transaction);
				Session.IntegrationService.SaveCurrentState ();
			}));
			return;
		}
		transactionContainer.transactionQueue.Add (transaction);
		Session.IntegrationService.SaveCurrentState ();
	}

	/// <summary>
	/// Only asks playerWealth; nothing is changed or reported.
	/// </summary>
	public bool Fits (WealthType resourceType, int value)
	{
		if (playerWealth.Fits (resourceType, value))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Zero or negative amounts are refused before playerWealth is touched. On success the change
	/// is sent as a negative delta with the new balance. For example, spending 5 rubies from 20
	/// reports -5 with balance 15 to the payment service, the statistics and the server.
	/// </summary>
	public bool Consume (WealthType resourceType, int value, TransactionType txType)
	{
		if (value <= 0)
		{
			return false;
		}
		if (playerWealth.Consume (resourceType, value, txType))
		{
			paymentService.OnWealthChanged (resourceType, playerWealth.Get(resourceType), -value, txType);
			StatisticCollector.ReportConsume (resourceType, -value, playerWealth.Get (resourceType), txType);
			ReportConsume (resourceType, -value, playerWealth.Get (resourceType), txType);
			if (callback != null)
			{
				callback.OnRubiesChanged ();
			}
			return true;
		}
		return false;
	}

	public DateTime LastHeartIncrease
	{
		get { return playerWealth.LastHeartIncrease; }
		set
		{
			playerWealth.LastHeartIncrease = value;
		}
	}

	/// <summary>
	/// Reads from the local wealth copy only; no request is made.
	/// </summary>
	public int Get (WealthType resourceType)
	{
		return playerWealth.Get (resourceType);
	}

	/// <summary>
	/// Only changes the local copy and notifies the callback; no transaction is reported.
	/// </summary>
	public void RemoveEnchant (WealthType itemType)
	{
		playerWealth.RemoveEnchant (itemType);
		if (callback != null)
		{
			callback.OnRubiesChanged ();
		}
	}

	/// <summary>
	/// Reports the enchant as a transaction with value 1, balance 1 and type PurchaseLives.
	/// </summary>
	public void GiveEnchant (WealthType itemType)
	{
		playerWealth.GiveEnchant (itemType);
		ReportConsume (itemType, 1, 1, TransactionType.PurchaseLives);
		if (callback != null)
		{
			callback.OnRubiesChanged ();
		}
	}
	
	public bool HasEnchant(WealthType itemType) 
	{
		return playerWealth.HasEnchant (itemType);
	}

	/// <summary>
	/// Overwrites a balance without reporting it. Lives are capped at RubySetup.MaxLives.
	/// PREMIUM_ACCOUNT is kept as an enchant, so any positive amount grants it and zero or less
	/// removes it.
	/// </summary>
	public void Set (WealthType resourceType, int amount)
	{
		if(resourceType == WealthType.LIVES)
		{
			amount = Math.Min (amount, RubySetup.MaxLives);
		}
		if (resourceType == WealthType.PREMIUM_ACCOUNT)
		{
			if (amount > 0)
			{
				playerWealth.GiveEnchant (WealthType.PREMIUM_ACCOUNT);
			}
			else
			{
				playerWealth.RemoveEnchant (WealthType.PREMIUM_ACCOUNT);
			}
		}
		else
		{
			playerWealth.Set (resourceType, amount);
		}
		if (callback != null)
		{
			callback.OnRubiesChanged ();
		}
	}

	/// <summary>
	/// Tells the payment service about the change but reports no transaction. Timed life income
	/// from Update uses this.
	/// </summary>
	public void AddLocally (WealthType resourceType, int amount, TransactionType txType)
	{
		playerWealth.AddLocally (resourceType, amount, txType);
		paymentService.OnWealthChanged (resourceType,  playerWealth.Get(resourceType), amount, txType);
		if (callback != null)
		{
			callback.OnRubiesChanged ();
		}
	}

	/// <summary>
	/// Unlike AddLocally, this reports the positive delta to the statistics and the server, but
	/// does not notify the payment service.
	/// </summary>
	public void Add (WealthType resourceType, int amount, TransactionType txType)
	{
		playerWealth.AddLocally (resourceType, amount, txType);
		StatisticCollector.ReportConsume (resourceType, amount, playerWealth.Get (resourceType), txType);
		ReportConsume (resourceType, amount, playerWealth.Get (resourceType), txType);

		if (callback != null)
		{
			callback.OnRubiesChanged ();
		}
	}

	/// <summary>
	/// Returns at once; uploads are queued one after another through savingProgress.
	/// </summary>
	public void SaveProgress (string saveText, string desc, string currentHash, bool overwrite, int format)
	{
		StartCoroutine (SaveProgressCoroutine (saveText, desc, currentHash, overwrite, format));
	}

	/// <summary>
	/// Saves run one at a time: later calls wait on savingProgress until the previous request has
	/// ended, answered or not.
	/// </summary>
	IEnumerator SaveProgressCoroutine (string saveText, string desc, string currentHash, bool overwrite, int format)
	{
		while (savingProgress)
		{
			Debug.Log ("Wait for previous save...");
			yield return null;
		}

		savingProgress = true;

		// Without auth nothing is sent, and the flag is released so later saves are not blocked.
		if (currentAuth == null)
		{
			savingProgress = false;
			yield break;
		}

		// Text that is not yet encrypted is sent Base64 encoded from its ASCII bytes.
		if (Encryption.IsDecrypted (saveText))
		{
			saveText = Convert.ToBase64String (Encoding.ASCII.GetBytes (saveText));
		}

		// Lets download remote save info, if it's marked as OVERWRITE
		if (overwrite)
		{
			// For an overwrite, the current server hash is fetched first and sent as the last-save
			// hash, so the upload is accepted as replacing it.
			var serverSaveInfoRequest = SaveInfoRequest ();
			var www = WWWRequestEncoder.EncodeRequestWWWPost (serverSaveInfoRequest);
			yield return www.www;

			Debug.Log (www.www.text);
			try
			{
				var info = WWWRequestEncoder.DecodeResponse<SaveLogInfo> (www);
				// No answer (a network error) keeps the last known hash.
				if (info != null)
				{
					saveState.remoteSaveHash = info.saveHash;
				}
			}
			catch (Error err)
			{
				// No save on the server (NoSavesFound): there is nothing to overwrite.
				Debug.Log ("No remote save to overwrite: " + err);
				saveState.remoteSaveHash = null;
			}
		}
		Debug.Log ("Start saving to server, currentHash:" + currentHash + " lastKnownRemoteSave:" + saveState.remoteSaveHash);
		StatisticCollector.SaveInfo (currentHash, saveState.remoteSaveHash, String.Empty, desc, "start_saving");
		// Waits for the upload to finish, so savingProgress stays set for the whole request.
		yield return StartCoroutine (SendPostRequest (SaveProgressRequest (saveText, desc, currentHash, saveState.remoteSaveHash, format), request =>
		{
			try
			{
				savingProgress = false;
				var info = WWWRequestEncoder.DecodeResponse<SaveLogInfo> (request);
				if (info != null)
				{
					StatisticCollector.SaveInfo (currentHash, saveState.remoteSaveHash, info.saveHash, desc, "saved");
					Debug.Log ("Saved to server hash:" + info.saveHash);
					// The server's new hash becomes the last known one and is persisted, so the
					// next reconciliation sees this device as in sync.
					saveState.remoteSaveHash = info.saveHash;
					SaveCurrentState ();
				}
			}
			catch (Error err)
			{
				savingProgress = false;
				// Code 409 means the server holds a save other than the last-save hash sent. Only
				// the server's current hash is fetched and logged; no local state changes.
				if (err.code == 409)
				{
					StatisticCollector.SaveInfo (currentHash, saveState.remoteSaveHash, "unknown", desc, "newer_save_exist");
					Debug.Log ("Newer save exist");
					StartCoroutine (SendPostRequest (SaveInfoRequest (), www =>
					{
						var info = WWWRequestEncoder.DecodeResponse<SaveLogInfo> (www);
						Debug.Log ("Remote save info:" + info.saveHash + " but expected " + saveState.remoteSaveHash + " TODO:offer to choose between local/remote");
					}));
				}
				else
				{
					StatisticCollector.SaveInfo (currentHash, saveState.remoteSaveHash, "unknown", err.ToString (), "unknown_error");
					Debug.Log ("Error: " + err);
				}
			}
			catch (Exception e)
			{
				Session.LogFatal (e.ToString ());
				savingProgress = false;
				StatisticCollector.SaveInfo (currentHash, saveState.remoteSaveHash, "unknown", e.ToString (), "fatal_error");
			}
		}));
		// A request that failed or was never sent calls back nothing.
		savingProgress = false;
	}

	/// <summary>
	/// Sends both the hash of this save and the last known server hash, which lets the server
	/// detect conflicts.
	/// </summary>
	Request SaveProgressRequest (string aData, string aDesc, string currentHash, string lastSaveHash, int format)
	{

		if (currentAuth == null)
		{
			return null;
		}
		SaveProgressRequest request = new SaveProgressRequest ();
		request.data = aData;
		request.desc = aDesc;
		request.currentSaveHash = currentHash;
		request.lastSaveHash = lastSaveHash;
		request.format = format;
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Returns null without auth; SendPostRequest then does nothing, but callers that encode it
	/// directly do not check.
	/// </summary>
	public Request SaveInfoRequest ()
	{
		if (currentAuth == null)
		{
			return null;
		}
		SaveInfoRequest request = new SaveInfoRequest ();
		WrapRequest (request);
		return request;
	}

	public GetWealthRequest GetWealthRequest ()
	{
		if (currentAuth == null)
		{
			return null;
		}

		GetWealthRequest request = new GetWealthRequest ();
		WrapRequest (request);
		return request;
	}

	public PingRequest GetPingRequest ()
	{
		if (currentAuth == null)
		{
			return null;
		}

		PingRequest request = new PingRequest();
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// The request is built once, before the loop, and reused every 10 seconds. A response sets
	/// GlobalSetup.LevelOfStatistic when its value is nonzero and hands any gifts to AddGifts. Each
	/// call to OnAuthorizationSuccessSaveReady starts another separate loop.
	/// </summary>
	IEnumerator PingCoroutine ()
	{
		var request = GetPingRequest ();

		while (true)
		{
			yield return new WaitForSeconds (10);
			yield return StartCoroutine (SendPostRequest (request, www =>
			{
				try
				{
					P response = WWWRequestEncoder.DecodeResponse<P> (www);
					if (response != null)
					{
						if (response.sl != 0)
						{
							GlobalSetup.LevelOfStatistic = response.sl;
						}
						if (response.gifts != null && !response.gifts.IsEmpty ())
						{
							AddGifts (response.gifts);
						}
					}
				}
				catch (Exception e)
				{
					Debug.LogError (e);
				}
			}));
		}
	}

	/// <summary>
	/// Appends rather than replaces, then tries to show the next popup; the popup code does nothing
	/// while another popup is open or a battle runs.
	/// </summary>
	internal void AddGifts (List<GiftResponse> gifts)
	{
		if (currentGifts == null)
		{
			currentGifts = new List<GiftResponse> ();
		}
		currentGifts.AddRange (gifts);
		ShowGiftsAndBonusesPopup ();
	}

	/// <summary>
	/// Sends the new level with the partner name and empty data; the answer is ignored.
	/// </summary>
	public void OnLevelUp (int newLevel)
	{
		StartCoroutine (SendPostRequest (ShareLevelRequest (newLevel, paymentService.GetPartnerName (), string.Empty), www =>
		{
		}));
	}

	public ShareLevelRequest ShareLevelRequest (int level, string source, string data)
	{
		if (currentAuth == null)
		{
			return null;
		}

		ShareLevelRequest request = new ShareLevelRequest (level, source, data);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// The answer is ignored, and without auth the null request makes SendPostRequest do nothing.
	/// </summary>
	public void ChangeUid (string uid, string data)
	{
		StartCoroutine (SendPostRequest (ChangeUidRequest (uid, paymentService.GetPartnerName (), data), www =>
		{
		}));
	}

	public ChangeUidRequest ChangeUidRequest (string uid, string source, string data)
	{
		if (currentAuth == null)
		{
			return null;
		}

		ChangeUidRequest request = new ChangeUidRequest (uid, source, data);

		WrapRequest (request);
		Debug.Log ("Uid: " + uid + ", source: " + source + ", data: " + data);
		return request;
	}

	public SyncFriendsRequest SyncFriendsRequest (List<SyncFriend> friends)
	{
		if (currentAuth == null)
		{
			return null;
		}

		SyncFriendsRequest request = new SyncFriendsRequest (friends);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// PlayGame is started by name so that StopCoroutine can end an earlier search. The state is
	/// replaced, so an earlier player token is dropped.
	/// </summary>
	public void PlayMultiplayerGame (MultiplayerGameType type, MultiplayerCallback multiplayerCallback)
	{
		StopCoroutine ("PlayGame");
		multiplayerState = new MultiplayerState (type, multiplayerCallback);
		multiplayerState.gameState = GameState.Waiting;
		StartCoroutine ("PlayGame");
	}

	/// <summary>
	/// Restarts matchmaking with the same state and callback.
	/// </summary>
	public void FailedToConnectMultiplayerGame ()
	{
		StopCoroutine ("PlayGame");
		StartCoroutine ("PlayGame");
	}

	public void FinishMultiplayerGame (bool winner)
	{
		if (multiplayerState != null)
		{
			multiplayerState.gameState = GameState.Stopping;
			StartCoroutine (StopGameCoroutine (winner));
		}
	}

	/// <summary>
	/// The game id is read into the request before the state is cleared. The answer is only logged.
	/// </summary>
	IEnumerator StopGameCoroutine (bool winner)
	{
		var request = GetGameStatusUpdateRequest (multiplayerState.gameId, winner, "COMPLETE", "finished");
		multiplayerState = null;
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (request);
		yield return www.www;
		Debug.Log (www.www.text);
	}

	GameStatusUpdateRequest GetGameStatusUpdateRequest (string gameId, bool isWinner, string status, string urlStatus)
	{
		if (currentAuth == null)
		{
			return null;
		}
		GameStatusUpdateRequest request = new GameStatusUpdateRequest (gameId, isWinner, status, urlStatus);
		WrapRequest (request);
		return request;
	}

	public void CancelGame ()
	{
		StartCoroutine (CancelGameCoroutine ());
	}

	/// <summary>
	/// Stops polling first so PlayGame cannot call back after the cancel. The state is cleared only
	/// after the cancel request finishes.
	/// </summary>
	IEnumerator CancelGameCoroutine ()
	{
		if (multiplayerState != null)
		{
			StopCoroutine ("PlayGame");
			var cancel = new CancelGameRequest (multiplayerState.playerToken);
			WrapRequest (cancel);
			var cancelRequest = WWWRequestEncoder.EncodeRequestWWWPost (cancel);

			yield return cancelRequest.www;
			multiplayerState = null;
		}
	}

	/// <summary>
	/// Asks for a ranked game, stores the returned player token, then polls the lobby once per
	/// second until it reports MATCHED_READY. The callback is then told whether to register as host
	/// or as connected client. Any failure sets the game type to None and calls
	/// OnMultiplayerCancel.
	/// </summary>
	IEnumerator PlayGame ()
	{
		if (currentAuth == null)
		{
			multiplayerState.multiplayerCallback.OnMultiplayerCancel ();
			yield break;
		}
		Debug.Log ("AskForGame");
		AskForGameRequest askForGameRequest = new AskForGameRequest ("RANKED", "player@mail.example", Network.player.ipAddress);
		WrapRequest (askForGameRequest);
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (askForGameRequest);
		yield return www.www;

		Debug.Log (www.www.text);
		PlayerToken playerToken = WWWRequestEncoder.DecodeResponse<PlayerToken> (www);
		Debug.Log ("game player token:" + playerToken + " text:" + www.www.text);
		// No token means the server refused or the answer could not be decoded.
		if (playerToken == null)
		{
			multiplayerState.GameType = MultiplayerGameType.None;
			multiplayerState.multiplayerCallback.OnMultiplayerCancel ();
			yield break;
		}
		multiplayerState.playerToken = playerToken.playerToken;

		CheckGame checkGame = GetCheckGameRequest (playerToken);

		LobbyStatus status = null;

		// Polls once per second until the lobby reports MATCHED_READY, or a check gets no answer. The
		// queue size is refreshed for QueueSize on each reply.
		do
		{
			Debug.Log ("Checking status");
			yield return new WaitForSeconds (1);
			WWWRequest request = WWWRequestEncoder.EncodeRequestWWWPost (checkGame);
			yield return request.www;
			status = WWWRequestEncoder.DecodeResponse<LobbyStatus> (request);
			if (status != null)
			{
				multiplayerState.queueSize = status.queueSize;
			}
		}
		while (status != null && status.state != "MATCHED_READY");
		// The loop also ends when a poll gets no decoded status, so this check separates a match
		// from a lost lobby.
		if (status == null || status.state != "MATCHED_READY")
		{
			multiplayerState.GameType = MultiplayerGameType.None;
			multiplayerState.multiplayerCallback.OnMultiplayerCancel ();
			Debug.Log ("Failed to match");
			if (status != null)
			{
				Debug.Log ("Lobby status:" + status);
			}
			yield break;
		}

		Debug.Log ("Lobby status:" + status);
		multiplayerState.gameId = status.gameId;
		// The lobby decides which player hosts; both sides keep the same game id.
		if (status.isHost)
		{
			multiplayerState.multiplayerCallback.OnRegisterGameServerMode (status.gameId);
		}
		else
		{
			multiplayerState.multiplayerCallback.OnRegisterConnectedClientMode (status.gameId);
		}
	}


	private CheckGame GetCheckGameRequest (PlayerToken playerToken)
	{
		if (currentAuth == null)
		{
			return null;
		}
		CheckGame request = new CheckGame {playerToken = playerToken.playerToken};
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Both this and ConnectedToServer report status STARTED for the current game, with the loser
	/// flag false; the answer is ignored.
	/// </summary>
	public void PlayerConnected ()
	{
		if (multiplayerState != null)
		{
			StartCoroutine (SendPostRequest (GetGameStatusUpdateRequest (multiplayerState.gameId, false, "STARTED", "started"), www =>
			{
			}));
		}
	}

	public void ConnectedToServer ()
	{
		if (multiplayerState != null)
		{
			StartCoroutine (SendPostRequest (GetGameStatusUpdateRequest (multiplayerState.gameId, false, "STARTED", "started"), www =>
			{
			}));
		}
	}

	public void Register (string username, string password, System.Action onRegister, Action<string> onFail)
	{
		StartCoroutine (RegisterCoroutine (username, password, onRegister, onFail));
	}

	/// <summary>
	/// The password is hashed and Base64 encoded before it is sent, and only that encoded hash is
	/// stored in PlayerPrefs. The register request is null without current auth, so registering
	/// needs an existing session.
	/// </summary>
	IEnumerator RegisterCoroutine (string username, string password, System.Action onRegister, Action<string> onFail)
	{
		byte[] passBytes = Encryption.Hash (password);
		string base64pass = Convert.ToBase64String (passBytes);
		WWWRequest www = WWWRequestEncoder.EncodeRequestWWWPost (GetRegisterRequest (username, base64pass));
		yield return www.www;
		Debug.Log ("Response received");
		try
		{
			LoginToken loginToken = WWWRequestEncoder.DecodeResponse<LoginToken> (www);
			// The new login token replaces the current auth before onRegister runs.
			if (loginToken != null)
			{
				CurrentAuth = new AuthData (loginToken.loginToken);
				PlayerPrefs.SetString ("login", username);
				PlayerPrefs.SetString ("password", base64pass);
				onRegister ();
			}
			else
			{
				Session.LogError ("Cannot register: " + www.www.error);
				onFail (www.www.error);
			}
		}
		catch (Exception e)
		{
			Session.LogWarning (e.ToString ());
			onFail (e.ToString ());
		}
	}

	Request GetRegisterRequest (string username, string base64pass)
	{
		if (currentAuth == null)
		{
			return null;
		}
		RegisterRequest request = new RegisterRequest (username, base64pass);
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Uploads pending progress and clears the session save before switching accounts. The
	/// credentials are stored before LoginCoroutine asks the payment service for an auth request.
	/// </summary>
	public void Login (string playerName, string password, Action onSuccess, Action<string> onFail)
	{
		Session.SaveProgressToServerIfNeeded ();
		Session.sessionPlayer = null;
		Session.Save = null;
		byte[] passBytes = Encryption.Hash (password);
		string base64pass = Convert.ToBase64String (passBytes);
		PlayerPrefs.SetString ("login", playerName);
		PlayerPrefs.SetString ("password", base64pass);
		StartCoroutine (LoginCoroutine (onSuccess, onFail, false));
	}

	/// <summary>
	/// Authorises through the payment service, then fetches the server save info. A readable server
	/// save is loaded; otherwise local progress is deleted unless ignoreSave is set.
	/// ignoreNoSaveError only hides the message box for NoSavesFound.
	/// </summary>
	IEnumerator LoginCoroutine (Action onSuccess, Action<string> onFail, bool ignoreNoSaveError, bool ignoreSave = false)
	{
		AuthRequest request = PaymentService.GetAuthRequest ();

		// The payment service supplies no auth request, so this counts as success without
		// contacting the server.
		if (request == null)
		{
			onSuccess ();
			yield break;
		}

		yield return StartCoroutine (PaymentService.RequestAuthCoroutine (request));

		// Authorisation did not produce auth data; this stops without calling either onSuccess or
		// onFail.
		Request saveInfoRequest = SaveInfoRequest ();
		if (saveInfoRequest == null)
		{
			yield break;
		}
		StartCoroutine (SendPostRequest (saveInfoRequest, www =>
		{
			try
			{
				SaveLogInfo info = WWWRequestEncoder.DecodeResponse<SaveLogInfo> (www);
				string newFormat;
				if (!SessionPlayer.IsValidSaveVersion (info.format, out newFormat))
				{
					info = null;
				}

				Debug.Log ("Log info: " + info);
				if (!ignoreSave && info != null)
				{
					LoadServerSave (info);
				}
				else if (!ignoreSave)
				{
					// A save of a format this client cannot read counts as none, as NoSavesFound below.
					SessionPlayer.DeleteLocalProgress ();
				}
				onSuccess ();
			}
			catch (Error err)
			{
				if (err.error != "NoSavesFound" || !ignoreNoSaveError)
				{
					Debug.Log ("No saves on server: " + err);
					Session.ShowMessageBox (err.ToString ());
				}
				if (err.error == "NoSavesFound")
				{
					// The account has no progress yet: the previous account's local save must not become its own.
					if (!ignoreSave)
					{
						SessionPlayer.DeleteLocalProgress ();
					}
					onSuccess ();
				}
				else
				{
					onFail (err.ToString ());
				}
			}
			catch (Exception e)
			{
				Debug.LogError ("Failed to access account, error: " + e);
				Session.ShowMessageBox ("Failed to access account, error: " + e);
				onFail (e.ToString ());
			}
		}));
	}

	public bool IsAuthorized ()
	{
		return currentAuth != null;
	}

	public bool HasCredintials ()
	{
		return !String.IsNullOrEmpty (PlayerPrefs.GetString ("login"));
	}

	public bool IsLoggedIn ()
	{
		return currentAuth != null && !String.IsNullOrEmpty (PlayerPrefs.GetString ("login"));
	}

	/// <summary>
	/// Logs out by clearing the saved credentials and sync hashes, then authorising again with
	/// ignoreSave set. On success it writes a default save for the first campaign unlocked by
	/// default. Failures are ignored.
	/// </summary>
	public void Logout ()
	{
		Session.SaveProgressToServerIfNeeded ();
		Session.sessionPlayer = null;
		Session.Save = null;
		PlayerPrefs.DeleteKey ("login");
		PlayerPrefs.DeleteKey ("password");
		saveState = new SaveProgressState ();
		StartCoroutine (LoginCoroutine (() =>
		{
			SessionPlayer save = SessionPlayer.CreateDefaultSave (CampaignSetup.GetUnlockedBydefaultCampaigns ().First ().Campaign);
			save.SaveProgress (true,true, true, false, true);
		}, (string s) =>
		{
		}, true, true));
	}

	public int GetUnreportedTransactionsCount ()
	{
		return transactionContainer.GetUnreportedTransactionsCount ();
	}

	/// <summary>
	/// Gold added is rubies times RubySetup.RubiesToGoldRatio, for example 3 rubies at a ratio of
	/// 100 give 300 gold. The rubies are consumed first, so nothing is added when the balance is
	/// too low.
	/// </summary>
	public bool ConvertRubies (int rubyCount)
	{
		if (rubyCount > 0 && Consume (WealthType.RUBIES, rubyCount, TransactionType.ConvertRubies))
		{
			Session.Save.AddGold (rubyCount * RubySetup.RubiesToGoldRatio);
			Session.SaveToServer ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// goldKey is the gold amount bought; its ruby price is looked up in
	/// RubySetup.goldExchangeRates, and amounts not listed there are refused.
	/// </summary>
	public bool ConvertGoldToRubies (int goldKey)
	{
		if (RubySetup.goldExchangeRates.ContainsKey (goldKey) && Consume (WealthType.RUBIES, RubySetup.goldExchangeRates [goldKey], TransactionType.ConvertRubiesWithBonus))
		{
			Session.Save.AddGold (goldKey);
			Session.SaveToServer ();
			return true;
		}
		return false;
	}

	public bool ConvertRubiesToStars (int rubyCount)
	{
		if (rubyCount > 0 && Consume (WealthType.RUBIES, rubyCount, TransactionType.PurchaseStars))
		{
			// Stars are found by integer division, so with a ratio of 10, 25 rubies buy 2 stars.
			Session.Save.BuyStars (rubyCount / RubySetup.RubiesToStarRatio);
			// Consume refreshed the star counts before the stars were bought.
			OnRubiesChanged ();
			Session.SaveToServer ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Empty before Init, which also makes the PlayerPrefs keys built by GetPrefsKeyFor have no
	/// suffix.
	/// </summary>
	public string GetClientId ()
	{
		if (paymentService == null)
		{
			return string.Empty;
		}
		return paymentService.GetClientId ();
	}

	/// <summary>
	/// An empty nick is replaced by a PrefsString stored under "PlayerName", whose default is the
	/// localized unknown name plus a number from 0 to 998.
	/// </summary>
	public void RequestPlayerInfo (Action<PlayerInfoResponse> responseCallback)
	{
		StartCoroutine (SendPostRequest (GetPlayerInfoRequest (), www =>
		{
			PlayerInfoResponse response = WWWRequestEncoder.DecodeResponse<PlayerInfoResponse> (www);
			if (String.IsNullOrEmpty (response.nick))
			{
				response.nick = new PrefsString ("PlayerName", Localization.Localize ("UnknownNick") + UnityEngine.Random.Range (0, 999)).ToString ();
			}
			responseCallback (response);
		}));
	}

	Request GetPlayerInfoRequest ()
	{
		if (currentAuth == null)
		{
			return null;
		}
		PlayerInfoRequest request = new PlayerInfoRequest ();
		WrapRequest (request);
		return request;
	}

	/// <summary>
	/// Rounds up, so any part of a ruby costs a whole ruby. For example, 250 gold at a ratio of 100
	/// gives 2.5, which becomes 3.
	/// </summary>
	public static int GetGoldCostInRubies (int upgradeCost)
	{
		return (int)Mathf.Ceil ((upgradeCost * 1.0f) / RubySetup.RubiesToGoldRatio);
	}

	public void OpenPaymentWindow ()
	{
		Debug.Log ("Message from JS: OpenPaymentWindow");
		GuiBase.OpenPaymentWindow ();
	}

	/// <summary>
	/// Plain messages get a grey time stamp and the player's nickname in front; other types are
	/// sent unchanged.
	/// </summary>
	public void SendChat (string text, MsgType type, Action<List<ChatMsg>> action,string roomName)
	{
		var msg = type == MsgType.Msg ? "[666666][" + DateTime.Now.ToString ("HH:mm:ss tt") + "][-] " + Multiplayer.nickname + ": "+ text : text;
		StartChat (msg, type, action,roomName);
	}

	/// <summary>
	/// Sends from lastChatPos and advances it to the id of the last message returned, so the next
	/// request only asks for newer messages.
	/// </summary>
	public void StartChat (string msg, MsgType type, Action<List<ChatMsg>> action, string roomName)
	{
		StartCoroutine (SendPostRequest (GetChatMessage (lastChatPos, msg,roomName,type), www =>
		{
			List<ChatMsg> msgs = WWWRequestEncoder.DecodeResponseArray<ChatMsg> (www);
			if (msgs.Count > 0)
			{
				ChatMsg last = msgs [msgs.Count - 1];
				lastChatPos = last.id;
			}
			action (msgs);
		}));
	}

	/// <summary>
	/// Uses the current language as the room, and advances lastChatPos in the same way as
	/// StartChat.
	/// </summary>
	public void GetChat (Action<IEnumerable<ChatMsg>> action)
	{
		StartCoroutine (SendPostRequest (GetChatRequest (lastChatPos, Localization.instance.currentLanguage), www =>
		{
			List<ChatMsg> msgs = WWWRequestEncoder.DecodeResponseArray<ChatMsg> (www);
			if (msgs.Count > 0)
			{
				ChatMsg last = msgs [msgs.Count - 1];
				lastChatPos = last.id;
			}
			action (msgs);
		}));
	}

	Request GetChatRequest (int lastPos, string room)
	{
		var request = new GetChatRequest (lastPos, room);
		WrapRequest (request);
		return request;
	}

	Request GetChatMessage (int pos, string msg, string roomName,MsgType  type)
	{
		var request = new SendMessageRequest (pos, msg,roomName,type);
		WrapRequest (request);
		return request;
	}

	public void ReceiveResult (string receiveResult)
	{
		Debug.Log ("ReceiveResult");
		Debug.Log (receiveResult);
	}


    /// <summary>
    /// Executed after one of the login/autologin 
    /// </summary>
	public void OnKongregateUserSignedIn (string userInfoString)
	{
		Debug.Log (userInfoString);

		// Expects at least three parts separated by "|": id, avatar and name. With fewer parts,
		// the indexing throws. Avatar and name are joined with a literal separator as the data
		// passed to ChangeUid.
		var dataArray = userInfoString.Split('|');
		var userId = dataArray[0];
		var userAvatar = dataArray[1];
		var userName = dataArray[2];

		ChangeUid (userId, userAvatar+"nBn"+userName);
	}

	/// <summary>
	/// Each timer that has ended adds one unit of its wealth type locally and is removed. The map
	/// is read through a snapshot, and entries are removed only after the loop.
	/// </summary>
	void Update ()
	{
		List<WealthType> expiredWealth = new List<WealthType> ();
		foreach (KeyValuePair<WealthType, Timer> keyValuePair in incomeMap.ToArray ())
		{
			if (keyValuePair.Value.IsEnded ())
			{
				expiredWealth.Add (keyValuePair.Key);
				AddLocally (keyValuePair.Key, 1, TransactionType.LifeIncomeByTimer);
			}
		}
		foreach (WealthType wealth in expiredWealth)
		{
			incomeMap.Remove (wealth);
		}
	}


	/// <summary>
	/// One countdown per wealth type until its next free unit; set by SetSecondsTilNextIncome.
	/// </summary>
	private Dictionary<WealthType, Timer> incomeMap = new Dictionary<WealthType, Timer> ();

	/// <summary>
	/// Returns 0 when no countdown is running for the type.
	/// </summary>
	public float GetNextWealthUpdateDelay (WealthType type)
	{
		Timer time;
        if (incomeMap.TryGetValue(type, out time))
        {
            return time.Left();
        }
        return 0;
	}

	/// <summary>
	/// Lives are found by integer division, for example 5 rubies at a ratio of 2 give 2 lives.
	/// </summary>
	public bool ConvertRubiesToLives (int rubyCount)
	{
		if (rubyCount > 0 && Consume (WealthType.RUBIES, rubyCount, TransactionType.PurchaseLives))
		{
			Add (WealthType.LIVES, rubyCount / RubySetup.RubiesToLifeRatio, TransactionType.PurchaseLives);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Zero removes the countdown; any other value starts a new Timer, replacing one already
	/// running.
	/// </summary>
	public void SetSecondsTilNextIncome (WealthType resourceType, long secondsTillNext)
	{
		if (secondsTillNext != 0)
		{
			incomeMap [resourceType] = new Timer (secondsTillNext);
		}
		else
		{
			incomeMap.Remove (resourceType);
		}
	}

	/// <summary>
	/// Reported through Add, so the life is also sent to the server as a ReturnLife transaction.
	/// </summary>
	public void ReturnLife ()
	{
		Add (WealthType.LIVES, 1, TransactionType.ReturnLife);	
	}

	/// <summary>
	/// These forwarders use the callback set by Init and need Init to have run first.
	/// </summary>
	public void OnLoginFailed (string message)
	{
		callback.OnLoginFailed (message);
	}

	public void OnConnectionFailed (string errorMessage)
	{
		callback.OnConnectionFailed (errorMessage);
	}

	/// <summary>
	/// Called when the save is ready; each call starts another ping loop.
	/// </summary>
	public void OnAuthorizationSuccessSaveReady ()
	{
		StartCoroutine (PingCoroutine ());
	}

	/// <summary>
	/// Returns true when the bonus can be dropped from the list. Gold and items need a loaded save. A bad
	/// item name is logged and still dropped, so it is not retried forever. Rubies return false.
	/// Any other reward type throws.
	/// </summary>
	static bool ApplyBonusOnStartup (BonusResponse bonus)
	{
		switch (bonus.rewardType)
		{
		case RewardType.RUBIES:
			break;
		case RewardType.GOLD:
			SessionPlayer session = Session.LoadSave ();
			if (session != null)
			{
				session.AddBonusGold (bonus.amount);
				Session.SoftSave ();
				return true;
			}
			return false;
		case RewardType.ITEM:
			try
			{
				SessionPlayer bonusPlayer = Session.LoadSave ();
				if (bonusPlayer != null)
				{
					// The item name must match an ArtifactKind member exactly, and the amount is
					// at least 1.
					ArtifactKind kind = (ArtifactKind)Enum.Parse (typeof(ArtifactKind), bonus.name);
					Artifact artifact = bonusPlayer.CreateArtifact (kind, Mathf.Max (1, bonus.amount), null);
					bonusPlayer.CollectArtifact (artifact);
					Session.SoftSave ();
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				Debug.LogError ("Wrong artifact name in bonus:" + bonus.name + " exception:" + e);
			}
			return true;
		default:
			throw new ArgumentOutOfRangeException ();
		}
		return false;
	}

	public void OnRubiesChanged ()
	{
		callback.OnRubiesChanged ();
	}

	public void OnLoadFromBackup ()
	{
		callback.OnLoadFromBackup ();
	}

	public void OnFriendsReceived ()
	{
		callback.OnFriendsReceived ();
	}


	public void OnPaymentSystemInit ()
	{
		callback.OnPaymentSystemInit ();
	}

	/// <summary>
	/// Returns a new list each call, so changing it does not change the stored friends.
	/// </summary>
	public List<FriendInfo> GetFriends ()
	{
		if (ourFriends == null)
		{
			return new List<FriendInfo> ();
		}
		return ourFriends.Values.ToList ();
	}

	#region FriendAPI

    /// <summary>
    /// Makes the stored friends match the received list by uid. Friends missing from it are
    /// removed, and new uids are added. Friends already stored keep their old FriendInfo objects,
    /// so changed names or photos are not picked up. Listeners are told at the end.
    /// </summary>
    public void UpdateFriends(List<FriendInfo> friends)
    {
        if (ourFriends == null)
        {
            ourFriends = new Dictionary<string, FriendInfo>();
        }
        List<FriendInfo> removed = new List<FriendInfo>();
        foreach (var kvpair in ourFriends)
        {
            var stillListed = false;

            foreach (var receivedFriend in friends)
            {
                if (receivedFriend.uid == kvpair.Key)
                {
                    stillListed = true;
                    break;
                }
            }
            if (!stillListed)
            {
                removed.Add(kvpair.Value);
            }
        }
        foreach (var remove in removed)
        {
            Debug.LogWarning("Removing friend:" + remove.name);
            ourFriends.Remove(remove.uid);
        }
        Debug.LogWarning("Adding new friends:" + friends.Count);
        foreach (var receivedFriend in friends)
        {
            if (!ourFriends.ContainsKey(receivedFriend.uid))
            {
                Debug.LogWarning("Adding toi our friend:" + receivedFriend.name);
                ourFriends.Add(receivedFriend.uid, receivedFriend);
            }
        }
        OnFriendsReceived();
    }

    /// <summary>
    /// Converts synced friends to FriendInfo with uid, names and photo only, then reuses the update
    /// above.
    /// </summary>
    public void UpdateFriends(List<SyncFriend> syncFriends)
    {
        List<FriendInfo> friends = new List<FriendInfo>();
        foreach (var syncFriend in syncFriends)
        {
            friends.Add(
                new FriendInfo
                {
                    uid = syncFriend.uid,
                    name = syncFriend.name,
                    lastName = syncFriend.lastName,
                    photo = syncFriend.photo
                });
        }
        UpdateFriends(friends);
    }

	public void InviteFriends ()
	{
		paymentService.InviteFriends ();
	}
	#endregion FriendAPI

	#region Inventory management
    /// <summary>
    /// Reports the item's kind name and expiry date; the answer is ignored, and the builder does
    /// not check auth.
    /// </summary>
    public void InventoryGive(Artifact artifact)
    {
        StartCoroutine(SendPostRequest(
            GetInventoryGiveRequest(artifact.ArtifactKind.ToString(), artifact.expireDate), request =>
            {
            }));
    }

    private Request GetInventoryGiveRequest(string itemName, DateTime? expireDate)
    {
        InventoryGiveRequest inventoryGiveRequest = new InventoryGiveRequest(itemName, expireDate);
        WrapRequest(inventoryGiveRequest);
        return inventoryGiveRequest;
    }
    #endregion Inventory management

    #region Sharing
	/// <summary>
	/// True for exactly two partner names.
	/// </summary>
	public bool CanShare ()
	{
		return paymentService.GetPartnerName () == "VKONTAKTE_RU" || paymentService.GetPartnerName () == "UNITY_EDITOR";
	}
	#endregion Sharing

	public void StartSystem (IntegrationCallback aCallback)
	{
		StartCoroutine (StartSystemCoroutine (aCallback));
	}

	/// <summary>
	/// Picks a lobby server before Init. When auth is disabled or the lobby list cannot be fetched,
	/// the address already configured is kept.
	/// </summary>
	public IEnumerator StartSystemCoroutine (IntegrationCallback aCallback)
	{
		if(PartnerSetup.CurrentPartnerConfig.AuthDisabled)
		{
			Session.IntegrationService.Init (aCallback);
			yield break;
		}
		// A random number is appended to the query, so each request uses a different URL.
		string url = GlobalSetup.LobbyServersUrl + "?" + UnityEngine.Random.Range (int.MinValue, int.MaxValue);
		WWW lobbies = new WWW (url);
		yield return lobbies;
		if(!String.IsNullOrEmpty (lobbies.error))
		{
			// Используем то что есть в настройках
			Session.IntegrationService.Init (aCallback);
			yield break;
		}
		JsonReaderSettings rsettings = new JsonReaderSettings ();
		rsettings.AllowUnquotedObjectKeys = true;
		rsettings.TypeHintName = "_t";
		JsonReader jsonReader = new JsonReader (lobbies.text, rsettings);
        Debug.Log(lobbies.text);
		LInfo responseObject = (LInfo)jsonReader.Deserialize (typeof(LInfo));
		// The index is the absolute hash of the device id modulo the entry count, so a device
		// keeps the same server while the list is unchanged. For example, a hash of -7 with 3
		// entries gives index 1. Payments use the same address.
		GlobalSetup.LobbyServerAddress = responseObject.s[Mathf.Abs (Encryption.HashInt (GlobalSetup.DeviceID)) % responseObject.s.Count].url+"/rest/";
		GlobalSetup.LobbyServerAddressPayments = GlobalSetup.LobbyServerAddress;
		Debug.LogWarning ("Choosed lobby:" + GlobalSetup.LobbyServerAddress);
		Session.IntegrationService.Init (aCallback);
	}



	/// <summary>
	/// Each share method builds a small string dictionary, serializes it to JSON and calls a share
	/// function in the hosting page with the language and current campaign.
	/// </summary>
	public void ShareLevelUp (int level)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("level", level.ToString ());
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareLevelUp('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "'," + json + ");");
	}

	public void ShareUnlock (MonsterKind kind)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("unitName", Localization.Localize (kind.ToString ()));
		hash.Add ("unitDescr", Localization.Localize (kind + "Descr"));
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUnlock('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Monster','" + kind + "'," + json + ");");
	}

	public void ShareUpgrade (MonsterKind kind, int level)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("unitName", Localization.Localize (kind.ToString ()));
		hash.Add ("unitDescr", Localization.Localize (kind + "Descr"));
		hash.Add ("unitLevel", level.ToString ());
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUpgrade('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Monster','" + kind + "'," + json + ");");
	}

	public void ShareUnlock (SpellKind kind)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("spellName", Localization.Localize (kind.ToString ()));
		hash.Add ("spellDescr", Localization.Localize (kind + "_Desc"));
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUnlock('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Spell','" + kind + "'," + json + ");");
	}

	public void ShareUpgrade (SpellKind kind, int level)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("spellName", Localization.Localize (kind.ToString ()));
		hash.Add ("spellDescr", Localization.Localize (kind + "_Desc"));
		hash.Add ("spellLevel", level.ToString ());
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUpgrade('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Spell','" + kind + "'," + json + ");");
	}

	public void ShareUnlock (BuildingKind kind)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("buildingName", Localization.Localize (kind.ToString ()));
		hash.Add ("buildingDescr", Localization.Localize (kind + "DescriptionSmall"));
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUnlock('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Building','" + kind + "'," + json + ");");
	}

	public void ShareUpgrade (BuildingKind kind, int level)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("buildingName", Localization.Localize (kind.ToString ()));
		hash.Add ("buildingDescr", Localization.Localize (kind + "DescriptionSmall"));
		hash.Add ("buildingLevel", level.ToString ());
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareUpgrade('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','Building','" + kind + "'," + json + ");");
	}

	/// <summary>
	/// The star count is sent twice: as a number in the call, and as a text built by repeating "*"
	/// in the JSON.
	/// </summary>
	public void ShareWin (int starsCount, DifficultyLevel difficultyLevel)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		LevelConfig nextLevel = Session.sessionPlayer.DetectNextUnlockedLevel ();
		string levelName = Session.CurrentCampaign.GetLevelName (nextLevel.Index);
		hash.Add ("nextLevelName", Localization.Localize (levelName + "Name"));
		hash.Add ("nextLevelDescr", Localization.Localize (levelName + "Descr"));
		hash.Add ("levelNumber", Session.CurrentLevel.Index.ToString ());
		hash.Add ("difficultyLevel", Localization.Localize (difficultyLevel.ToString ()));
		hash.Add ("starCount", "*".Multiply (starsCount));
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareWin('" + Localization.instance.currentLanguage + "','" + Session.sessionPlayer.CurrentCampaign + "','" + starsCount + "'," + json + ");");
	}

	/// <summary>
	/// Shares the artifact's localized name, description and level.
	/// </summary>
	public void ShareCollectArtifact (Artifact artifact)
	{
		Dictionary<string, string> hash = new Dictionary<string, string> ();
		hash.Add ("artifactName", Localization.Localize (artifact.ArtifactKind.ToString ()));
		hash.Add ("artifactDescr", Localization.Localize (artifact.ArtifactKind + "Descr"));
		hash.Add ("artifactLevel", artifact.Level.ToString ());
		var json = JsonWriter.Serialize (hash);
		Application.ExternalEval ("shareCollect('" +
			Localization.instance.currentLanguage + "','" +
			Session.sessionPlayer.CurrentCampaign + "','Artifact','" +
			artifact.ArtifactKind + "'," + json + ");");
	}
}
