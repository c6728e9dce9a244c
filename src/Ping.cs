/*
 * Detects unresponsive remote players with a ping loop over legacy RPCs, and relays loading
 * progress to other peers. Each round broadcasts a serial number, peers echo it back, and ReplyRPC
 * records the last serial received from each sender.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Ping : SingletonScript
{
	int currentSerial;
	Dictionary<NetworkPlayer, int> replies = new Dictionary<NetworkPlayer, int>();

	public static Ping PingSingleton;

	void Awake()
	{
		if(RegisterSingleton())
			PingSingleton = this;
	}

	/// <summary>
	/// Stops any running loop first so only one ping loop runs; note that StopSendRequiests stops
	/// every coroutine on this component.
	/// </summary>
	public void StartSendRequiests(Action<PlayerClass> onTimeout)
	{
		StopSendRequiests();
		StartCoroutine(SendRequests(onTimeout));
	}

	public void StopSendRequiests()
	{
		StopAllCoroutines();
	}

	public static void SetLoadingProgress(float progress)
	{
		if(PingSingleton != null)
			PingSingleton.SetLoadingProgressInternal(progress);
	}

	private void SetLoadingProgressInternal(float progress)
	{
		if(NetworkLogic.IsNetworkGame())
			networkView.RPC("ReveiveLoadingProgressRPC", RPCMode.Others, Network.player, progress);
	}

	[RPC]
	void ReveiveLoadingProgressRPC(NetworkPlayer sender, float progress)
	{
		The.Players.GetPlayer(sender).LoadingProgress = progress;
	}

	IEnumerator SendRequests(Action<PlayerClass> onTimeout)
	{
		while(true)
		{
			currentSerial++;
			networkView.RPC("ReveivePingRPC", RPCMode.Others, Network.player, currentSerial);
			yield return new WaitForSeconds(15);

			foreach(KeyValuePair<Player, PlayerClass> player in The.Players.players)
			{
				if(player.Value.Control == PlayerControl.Network)
				{
					int lastReply;
					// For example, in round 4 a network player whose last reply was 3, or who
					// never replied, is passed to onTimeout; this repeats every 15-second round
					// until a current reply arrives.
					if(!replies.TryGetValue(player.Value.NetworkPlayer, out lastReply) ||
						lastReply < currentSerial)
					{
						onTimeout(player.Value);
					}
				}
			}
		}
	}
	
	[RPC]
	void ReveivePingRPC(NetworkPlayer sender, int serial)
	{
		networkView.RPC("ReplyRPC", sender, Network.player, serial);
	}

	[RPC]
	void ReplyRPC(NetworkPlayer sender, int serial)
	{
		replies[sender] = serial;
	}
}
