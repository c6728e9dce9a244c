/*
 * Drives the multiplayer menus, drawn with Unity's immediate-mode GUI, and the legacy networking
 * that they start. OnGUI dispatches on the state field to one menu method per state, and OpenMenu
 * and CloseMenu are the only methods that change that state. Hosting goes through StartServer and
 * master server registration. Joining goes through PrepareClient and Network.Connect, either by
 * direct address, from the game list, or through the quick-play lobby flow that the integration
 * service drives via the callback methods. Once connected, client and server exchange names, races
 * and the scene over RPCs, and both then call StartGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Multiplayer : Script, MultiplayerCallback
{
	public GUISkin DefaultSkin;

	//UI
	const string defaultServerIp = "";
	string serverIp = defaultServerIp;
	int serverPort = 7100;
	/// <summary>
	/// Recent status lines, shown at the top of every menu; Fail and Log keep at most five of them.
	/// </summary>
	List<string> error_message = new List<string>();
	public AudioClip clickSound;

	PrefsString serverName, playerName;
	PrefsInt selectedRace, selectedMap, selectedType;

	internal static string nickname;
	MainMenu mainMenu;
	string gameId;
	internal PlayerInfoResponse playerInfo;
	string connecting_to;
	internal FriendList friendList;

	/// <summary>
	/// Used as the master server game type, so a host list only contains hosts registered with the
	/// same protocol version; lobby games append the gameId to it.
	/// </summary>
	static string GameVersion
	{
		get { return "Steam Defense: Beta v" + GlobalSetup.NetworkProtocolVersion; }
	}

	/// <summary>
	/// Draws a localized GUILayout button and, on the frame it is pressed, plays the click sound if
	/// an AudioSource is present.
	/// </summary>
	bool Button(string text)
	{
		if(GUILayout.Button(Localization.Localize(text)))
		{
			if(audio != null)
				audio.PlayOneShot(clickSound);

			return true;
		}
		else
		{
			return false;
		}
	}

	void Awake()
	{
		mainMenu = GetComponent<MainMenu>();

		// Keeps the game running while unfocused, so network traffic and coroutines continue.
		Application.runInBackground = true;
		MasterServer.ipAddress = GlobalSetup.MasterServerAddress;
		MasterServer.port = 23466;
		Network.natFacilitatorIP = GlobalSetup.MasterServerAddress;
		Network.natFacilitatorPort = 50005;
		
		// The default server name is the first six characters of the device ID, so DeviceID must
		// be at least six characters long or Substring throws.
		serverName = new PrefsString("ServerName", GlobalSetup.DeviceID.Substring(0, 6));
		playerName = new PrefsString("PlayerName", string.Empty);
		selectedRace = new PrefsInt("SelectedRace", 0);
		selectedMap = new PrefsInt("SelectedMap", 0);
		selectedType = new PrefsInt("SelectedMultiplayerType", 0);
	}

	public void Enable()
	{
		Debug.Log("Multiplayer.Enable " + this);

		AssetBundleLoader.SetHighPriority("Network");
		Session.CurrentLevel = new LevelConfig();
		enabled = true;

		SetPlayerInfo();
	}

	/// <summary>
	/// Reuses cached player info when present; otherwise it asks the integration service and
	/// finishes the same steps in the callback. Either way the stored name is reset to the
	/// service's nick and chat is joined, so friendList must be assigned before this runs.
	/// </summary>
	internal void SetPlayerInfo()
	{
		if(playerInfo == null)
			RequestPlayerInfo();
		else
		{
			playerName = new PrefsString("PlayerName", playerInfo.nick);
			nickname = playerName.ToString();
			Debug.Log("Joining chat with existing login!");
			friendList.JoinChat(nickname);
		}
	}

	public void RequestPlayerInfo()
	{
		Session.IntegrationService.RequestPlayerInfo(response => 
		{
			playerInfo = response;
			playerName = new PrefsString("PlayerName", playerInfo.nick);
			nickname = playerName.ToString();
			friendList.JoinChat(nickname);
		});
	}

	/// <summary>
	/// Latched back input: Update sets it, and Escape() returns and clears it, so a press made
	/// between GUI passes is acted on once, by the next menu that checks it.
	/// </summary>
	bool escape;
	bool Escape()
	{
		bool result = escape;
		escape = false;
		return result;
	}

	void Update()
	{
		escape = escape || Utils.Back();
	}

	void Fail(string error)
	{
		// Trims the list to four entries before adding, so it holds at most five; with five lines
		// present, the oldest is dropped and the new line becomes the fifth.
		while(error_message.Count > 4)
			error_message.RemoveAt(0);

		error_message.Add(error);

		Debug.LogError(error);
	}

	void Log(string error)
	{
		// Empty messages are ignored here, unlike in Fail.
		if(error.Length == 0)
			return;

		while(error_message.Count > 4)
			error_message.RemoveAt(0);

		error_message.Add(error);
		Debug.Log(error);
	}

	internal enum State { MultiplayerMenu, Listen, ConnectToIP, CreateGame, GameList, Connecting, QuickPlay, QuickPlayConnecting }

	State state = State.MultiplayerMenu;

	internal void OpenMenu(State new_state)
	{
		state = new_state;
	}

	void CloseMenu()
	{
		state = State.MultiplayerMenu;
	}

	void OnGUI()
	{
		// Draws nothing at all while an in-game popup is shown.
		if(IngamePopup.PopupsShown())
			return;

		GUI.skin = DefaultSkin;
		foreach(string s in error_message)
			GUILayout.Label(s);

		switch(state)
		{
			case State.MultiplayerMenu:
				// The top menu appears only once the Network asset pack is loaded; until then a
				// download progress view is shown instead.
				if(AssetBundleLoader.IsPackLoaded("Network"))
					CommonMenu();
				else
					DownloadingMenu();
				break;
			case State.Listen:
				ListenMenu();
				break;
			case State.ConnectToIP:
				ConnectToIp();
				break;
			case State.Connecting:
				ConnectingMenu();
				break;
			case State.QuickPlay:
				QuickPlayMenu();
				break;
			case State.QuickPlayConnecting:
				QuickPlayConnecting();
				break;
			case State.CreateGame:
				CreateGameMenu();
				break;
			case State.GameList:
				ShowGameList();
				break;
		}
	}
	
	/// <summary>
	/// Refreshes the master server query every second while the game list is open; it is started by
	/// name from CommonMenu's GameList button and stopped by name whenever CommonMenu is drawn.
	/// </summary>
	IEnumerator UpdateGameList()
	{
		while(true)
		{
			MasterServer.RequestHostList(GameVersion);
			yield return new WaitForSeconds(1);
		}
	}

	void ShowGameList()
	{
		// Returns the latest results received for the queries sent by the refresh loop.
		HostData[] data = MasterServer.PollHostList();
		
		Menu.Begin("GameList", data.Length + 3, 600, 0, () => OpenMenu(State.MultiplayerMenu));
		PlayerMenu();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		
		foreach(HostData item in data)
		{
			GUILayout.BeginHorizontal();
			
			GUILayout.Label(item.gameName);
			GUILayout.Space(5);
			
			// Lists every address of the host with the shared port; for example, ips {a, b} with
			// port 7100 give "[a:7100 b:7100 ]".
			string converted_ips = "[";
			foreach(string ip in item.ip)
				converted_ips += ip + ":" + item.port + " ";
			converted_ips += "]";
			
			GUILayout.Label(converted_ips);
			GUILayout.Space(5);
			GUILayout.Label(item.comment);
			GUILayout.Space(5);
			GUILayout.FlexibleSpace();

			if(GUILayout.Button(Localization.Localize("ConnectToGame")))
			{
				connecting_to = item.gameName + " (" + string.Join(",", item.ip) + ":" + item.port + ")";
				// PrepareClient switches to the Connecting state before the connect call, so that
				// menu is shown while the connection is attempted.
				PrepareClient();
				NetworkConnectionError error = Network.Connect(item);
				if(error != NetworkConnectionError.NoError)
					Fail(error.ToString());
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(Localization.Localize("Back")) || Escape())
			OpenMenu(State.MultiplayerMenu);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		Menu.End();
	}



	void CreateGameMenu()
	{
		Menu.Begin("NewGame", 9, 450, 0, () => OpenMenu(State.MultiplayerMenu));
		PlayerMenu();

		MultiplayerKindMenu();

		ServerMenu(true, Session.MultiplayerKind);

		if(Button("CreateGame"))
		{
			StartServer();
			// The host comment holds scene, multiplayer kind and host race separated by spaces;
			// race is current because PlayerMenu ran earlier in this same pass.
			string data = string.Format("{0} {1} {2}", Session.CurrentLevel.Scene, Session.MultiplayerKind, race);
			MasterServer.RegisterHost(GameVersion, serverName, data);
			OpenMenu(State.Listen);
		}

		if(Button("Cancel") || Escape())
			OpenMenu(State.MultiplayerMenu);
		Menu.End();
	}

	private void MultiplayerKindMenu()
	{
		// With a single type there is nothing to choose, so that type is applied without drawing a
		// selector.
		if(GlobalSetup.MultiplayerTypes.Count() == 1)
		{
			Session.MultiplayerKind = GlobalSetup.MultiplayerTypes.First();
		}
		else
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Type");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The stored index is clamped to the type list, so a value saved against a longer list
			// still picks a valid entry; for example, a stored 3 with two types becomes 1.
			selectedType.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedType, MultiplayerSetup.MultiplayerTypeStrings, 2), 0, GlobalSetup.MultiplayerTypes.Length - 1));
			Session.MultiplayerKind = GlobalSetup.MultiplayerTypes[selectedType];
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
	}

	public void PlayerMenu()
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Localization.Localize("YourName"));

		string name = GUILayout.TextArea(playerName);
		if(playerName != null)
			playerName.SetValue(name);

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Localization.Localize("YourRace"));

		// Race.None is the first choice; StartServer and PrepareClient replace it with a random
		// race.
		List<Race> race_choices = new List<Race> { Race.None };
		race_choices.AddRange(GlobalSetup.AllowedRaces);
		string[] race_strings = race_choices.Select(x => MainMenu.RaceString(x)).ToArray();
		// Clamped the same way as the type selector, so index 0 always means Race.None.
		selectedRace.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedRace, race_strings, 2), 0, race_choices.Count - 1));
		race = race_choices[selectedRace];

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	public void ServerMenu(bool showServerName, MultiplayerKind mapSet)
	{
		if(showServerName)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(Localization.Localize("ServerName"));
			serverName.SetValue(GUILayout.TextArea(serverName));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}

		// A set with one scene is applied directly, without drawing a map selector.
		if(MultiplayerSetup.ScenesSets[mapSet].Count() == 1)
		{
			Session.CurrentLevel.Scene = MultiplayerSetup.ScenesSets[mapSet].First();
		}
		else
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(Localization.Localize("Map"));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The grid uses localized names from mainMenu, so mainMenu must be present here; the
			// index is clamped to the scene set's own length.
			selectedMap.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedMap, mainMenu.LocalizedScenes[mapSet], 2), 0, MultiplayerSetup.ScenesSets[mapSet].Length - 1));
			Session.CurrentLevel.Scene = MultiplayerSetup.ScenesSets[mapSet][selectedMap];
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
	}

	void CommonMenu()
	{
		// Resets quick-play and game-list state each time the top menu is drawn: it stops the
		// refresh loop, turns off lobby mode and drops any lobby gameId.
		StopCoroutine("UpdateGameList");
		Session.UseLobby = false;
		gameId = null;

		Menu.Begin("MultiplayerMenu", 5, 250, 0, CloseWindow);
		
		if(playerInfo != null)
			GUILayout.Label(string.Format(Localization.Localize("PlayerRating"), playerInfo.rating));

		// QuickPlay is offered only when the integration service reports an authorized user.
		if(Session.IntegrationService.IsAuthorized() && Button("QuickPlay"))
		{
			OpenMenu(Multiplayer.State.QuickPlay);
		}

		// Hosting, the game list and direct connect appear only when the partner config has
		// FullMultiplayer.
		if(PartnerSetup.CurrentPartnerConfig.FullMultiplayer)
		{
			if(Button("CreateGame"))
				OpenMenu(State.CreateGame);

			if(Button("GameList"))
			{
				StartCoroutine("UpdateGameList");
				OpenMenu(State.GameList);
			}

			if(Button("ConnectToIP"))
				OpenMenu(State.ConnectToIP);
		}

		if(mainMenu != null)
		{
			if(Button("MainMenu") || Escape())
				CloseWindow();
		}
		else
		{
			if(Button("Close") || Escape())
				CloseWindow();
		}

		Menu.End();
	}

	void DownloadingMenu()
	{
		Menu.Begin("DownloadingMultiplayerMenu", 5, 250, 0, CloseWindow);

		GUILayout.Label(Localization.Localize("DownloadingMultiplayerDescr"));
		
		GUILayout.Label(string.Format(
				Localization.Localize("DownloadedMb"),
				Utils.ToMb(AssetBundleLoader.GetPackProgressBytes("Network")),
				Utils.ToMb(AssetBundleLoader.GetPackTotalSizeBytes("Network"))
			));

		if(Button("MainMenu") || Escape())
			CloseWindow();

		Menu.End();
	}

	void QuickPlayStart()
	{
		// Random.Range with int arguments excludes the upper bound, so the index stays within
		// RandomScenes.
		Session.CurrentLevel.Scene = MultiplayerSetup.RandomScenes[UnityEngine.Random.Range(0, MultiplayerSetup.RandomScenes.Length)];

		Session.UseLobby = true;
		// This object is passed as the MultiplayerCallback, so the service's replies arrive
		// through this class's callback methods.
		Session.IntegrationService.PlayMultiplayerGame(MultiplayerGameType.Ranked, this);
		OpenMenu(State.QuickPlayConnecting);
	}

	void ListenMenu()
	{
		// Shown only while this peer is a running server; otherwise, for example after a
		// disconnect, it falls back to the top menu.
		if(Network.peerType == NetworkPeerType.Server)
		{
			Menu.Begin("ServerCreated", 3, 250, 0, () =>
				{
					OpenMenu(State.MultiplayerMenu);
					Network.Disconnect();
				});

			string ip = Network.player.ipAddress;
			string port = Network.player.port.ToString();

			GUILayout.Label(string.Format(Localization.Localize("ServerAddress"), ip, port));

			GUILayout.Label(Localization.Localize("WaitingForPlayers"));

			if(Button("Cancel") || Escape())
			{
				OpenMenu(State.MultiplayerMenu);
				Network.Disconnect();
			}

			Menu.End();
		}
		else
		{
			CloseMenu();
		}
	}
	
	/// <summary>
	/// Both branches disable this component and invoke onClose; only when a MainMenu is attached is
	/// that menu re-enabled first.
	/// </summary>
	void CloseWindow()
	{
		if(mainMenu != null)
		{
			mainMenu.Enable();
			enabled = false;

			if(onClose != null)
				onClose();
		}
		else
		{
			enabled = false;

			if(onClose != null)
				onClose();
		}
	}

	void QuickPlayMenu()
	{
		Menu.Begin("QuickPlay", 5, 350, 0, CloseWindow);
		PlayerMenu();

		if(Button("Play"))
			QuickPlayStart();

		if(Button("Cancel") || Escape())
			CloseMenu();

		Menu.End();
	}

	void QuickPlayConnecting()
	{
		Menu.Begin("QuickPlay", 4, 250, 0, CancelAutoPlay);
		
		GUILayout.Label(string.Format(Localization.Localize("PlayersInQueue"), Session.IntegrationService.QueueSize));
		
		if(Button("Cancel") || Escape())
			CancelAutoPlay();
		
		Menu.End();
	}

	void OnApplicationQuit()
	{
		Session.IntegrationService.CancelGame();
	}

	/// <summary>
	/// Stops the lobby join loop by name, cancels the pending service game and returns to the top
	/// menu.
	/// </summary>
	void CancelAutoPlay()
	{
		StopCoroutine("JoinGame");
		Session.IntegrationService.CancelGame();
		CloseMenu();
	}

	private void StartServer()
	{
		// A Race.None choice from the picker is turned into a random race before the game uses it.
		Session.serverRace = race;
		if(Session.serverRace == Race.None)
			Session.serverRace = MultiplayerSetup.GetRandomRace();
		Session.serverPlayerName = playerName;
		// Allows one incoming connection, which makes a two-player game; NAT punchthrough is used
		// when the machine lacks a public address.
		Network.InitializeServer(1, serverPort, !Network.HavePublicAddress());
	}

	internal Action onClose;

	void ConnectingMenu()
	{
		Menu.Begin("Connecting", 3, 300, 0, () =>
			{
				Network.Disconnect();
				OpenMenu(State.ConnectToIP);
			});
		
		GUILayout.Label(string.Format(Localization.Localize("ServerAddress2"), connecting_to));
		GUILayout.Label(Localization.Localize("ConnectingWait"));

		if(Button("Cancel") || Escape())
		{
			Network.Disconnect();
			OpenMenu(State.ConnectToIP);
		}

		Menu.End();
	}
	
	void ConnectToIp()
	{
		Menu.Begin("ConnectToIP", 6, 300, 0, CloseMenu);
		PlayerMenu();

		GUILayout.BeginHorizontal();
		GUILayout.Label(Localization.Localize("ServerIP"));
		serverIp = GUILayout.TextField(serverIp);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label(Localization.Localize("ServerPort"));
		int port;
		// Input that does not parse as an int, such as "7100x" or an empty field, leaves
		// serverPort unchanged, and the field redraws from serverPort on the next pass.
		if(int.TryParse(GUILayout.TextField(serverPort.ToString()), out port))
			serverPort = port;
		GUILayout.EndHorizontal();

		if(Button("Connect"))
		{
			PrepareClient();

			connecting_to = serverIp + ":" + serverPort;
			NetworkConnectionError rc = Network.Connect(serverIp, serverPort);
			if(rc != NetworkConnectionError.NoError)
				Fail(rc.ToString());
		}
		if(Button("Cancel") || Escape())
			CloseMenu();
		Menu.End();
	}

	internal Race race;

	private void PrepareClient()
	{
		Session.clientRace = race;
		Session.clientPlayerName = playerName;
		if(Session.clientRace == Race.None)
			Session.clientRace = MultiplayerSetup.GetRandomRace();

		OpenMenu(State.Connecting);
	}

	void OnConnectedToServer()
	{
		Log("Connected to server");

		// Sent to the server so it can check the protocol version and record this client's name
		// and race, which PrepareClient set before connecting.
		networkView.RPC("ReceiveClientInfoRPC", 
		                RPCMode.Server, 
		                GlobalSetup.NetworkProtocolVersion, 
		                playerName.ToString(), 
		                (int)Session.clientRace);

		Session.IntegrationService.ConnectedToServer();
	}

	[RPC]
	void ReceiveClientInfoRPC(int clientProtocolVersion, string clientName, int clientRace)
	{
		// Runs on the server and answers Session.clientNetworkPlayer, the peer recorded in
		// OnPlayerConnected. A client with a different version is told the server's version and
		// then disconnected.
		if(clientProtocolVersion != GlobalSetup.NetworkProtocolVersion)
		{
			networkView.RPC("WrongProtocolRPC", Session.clientNetworkPlayer, GlobalSetup.NetworkProtocolVersion);
			Network.CloseConnection(Session.clientNetworkPlayer, true);
		}
		else
		{
			Session.clientRace = (Race)clientRace;
			Session.clientPlayerName = clientName;

			// On a match, the client receives the scene and the host's name and race, and both
			// sides then run StartGame.
			networkView.RPC("ReceiveLevelRPC", Session.clientNetworkPlayer, Session.CurrentLevel.Scene, Network.player, playerName.ToString(), (int)Session.serverRace);
			StartGame();
		}
	}

	[RPC]
	void WrongProtocolRPC(int serverProtocol)
	{
		Log(string.Format("Disconnected from server: server use protocol version {0}, but you - {1}", serverProtocol, GlobalSetup.NetworkProtocolVersion));
	}

	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Log("Player disconnected");
		// Removes the departed player's network objects and buffered RPCs.
		Network.DestroyPlayerObjects(player);
		Network.RemoveRPCs(player);
	}

	void OnFailedToConnect(NetworkConnectionError error)
	{
		Fail(error.ToString());
	}
	
	void OnPlayerConnected(NetworkPlayer player)
	{
		Log("Player connected from " + player.ipAddress + ":" + player.port);
		
		// With a single connection slot, the host is taken off the master server list once someone
		// joins.
		MasterServer.UnregisterHost();
		
		Session.clientNetworkPlayer = player;

		Session.IntegrationService.PlayerConnected();
	}

	[RPC]
	void ReceiveLevelRPC(string scene, NetworkPlayer server, string serverPlayerName, int serverRace)
	{
		Session.serverNetworkPlayer = server;
		Session.CurrentLevel.Scene = scene;
		// The scene string also serves as the level name.
		Session.CurrentLevel.Name = scene;
		Session.serverRace = (Race)serverRace;
		Session.serverPlayerName = serverPlayerName;
		StartGame();
	}

	/// <summary>
	/// Shared final step on both sides of the handshake: marks the session as a network game,
	/// creates the players and loads the agreed scene.
	/// </summary>
	void StartGame()
	{
		Session.GameType = GameType.Network;
		The.CreatePlayers();

		Session.LoadScene(Session.CurrentLevel.Scene, false);
	}

	void OnFailedToConnectToMasterServer(NetworkConnectionError info)
	{
		Log("Could not connect to master server: " + info);
	}

	void OnMasterServerEvent(MasterServerEvent msEvent)
	{
		if(msEvent == MasterServerEvent.RegistrationSucceeded)
			Log("Server registered");
	}

	void OnServerInitialized()
	{
		Log(Localization.Localize("ServerCreated"));

		// In lobby mode with a gameId, the host registers under GameVersion plus gameId so the
		// matched client's query can find it.
		if(Session.UseLobby && !string.IsNullOrEmpty(gameId))
		{
			Debug.Log("Registered game on " + gameId);
			MasterServer.RegisterHost(GameVersion + gameId, gameId);
		}
	}

	public void OnRegisterGameServerMode(string gameId)
	{
		this.gameId = gameId;
		OpenMenu(State.Listen);
		
		Debug.Log("Registering host with gameId:" + gameId);
		StartServer();
		MasterServer.RegisterHost(GameVersion + gameId, gameId);
	}
	
	public void OnRegisterConnectedClientMode(string gameId)
	{
		this.gameId = gameId;
		// Clears old results before querying the lobby key, so JoinGame only sees hosts of this
		// game.
		MasterServer.ClearHostList();
		MasterServer.RequestHostList(GameVersion + gameId);
		PrepareClient();
		
		Debug.Log("Joining game on " + gameId);
		StartCoroutine("JoinGame");
	}

	/// <summary>
	/// Polls once a second, for up to 20 polls, for the lobby host, re-requesting the list after
	/// each empty poll. When a host appears it calls Network.Connect on the first entry up to ten
	/// times, one second apart. A NoError result ends the loop; running out of either limit reports
	/// the failure to the service.
	/// </summary>
	IEnumerator JoinGame()
	{
		for(int i = 0; i < 20; ++i)
		{
			yield return new WaitForSeconds(1);
			
			HostData[] data_list = MasterServer.PollHostList();
			
			if(data_list.Length > 0)
			{
				Log("Hosts received:" + data_list + " gameid:" + data_list[0].gameName);

				OpenMenu(State.Connecting);

				for(int j = 0; j < 10; ++j)
				{
					Debug.Log("Connecting to " + data_list[0].ip[0] + "...");

					NetworkConnectionError error = Network.Connect(data_list[0]);

					// NoError only means the attempt started; the outcome arrives later through
					// OnConnectedToServer or OnFailedToConnect.
					if(error == NetworkConnectionError.NoError)
						yield break;

					Log("Network.Connect error = " + error);

					yield return new WaitForSeconds(1);
				}

				Session.IntegrationService.FailedToConnectMultiplayerGame();

				yield break;
			}

			Debug.Log("Requesting host list for " + GameVersion + gameId);
			MasterServer.RequestHostList(GameVersion + gameId);
		}

		Debug.Log("Failed to retrieve game list with " + gameId);

		Session.IntegrationService.FailedToConnectMultiplayerGame();
	}
	
	public void OnMultiplayerCancel()
	{
		CloseMenu();
	}
}
