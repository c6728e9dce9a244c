/*
 * Request to friends/sync that carries the list of friends to sync.
 */
using System.Collections.Generic;

public class SyncFriendsRequest : Request
{
	public List<SyncFriend> friends;

	public SyncFriendsRequest (List<SyncFriend> friends) : base ("friends/sync")
	{
		this.friends = friends;
	}
}
