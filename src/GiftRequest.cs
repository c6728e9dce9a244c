/*
 * Request to gifts/send carrying a list of recipient uids, a source string and the gift type, so
 * that one call covers many recipients.
 */
using System.Collections.Generic;

public class GiftRequest : Request
{
	public List<string> uids;
	public string source;
	public GiftType giftType;

	public GiftRequest (List<string> uids, string source, GiftType giftType) : base ("gifts/send")
	{
		this.uids = uids;
		this.source = source;
		this.giftType = giftType;
	}
}
