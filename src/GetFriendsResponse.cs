/*
 * Reply holding a list of friends that starts out empty, not null.
 */
using System.Collections.Generic;

public class GetFriendsResponse
{
	public List<FriendInfo> friends = new List<FriendInfo> ();
}
