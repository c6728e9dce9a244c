using System.Collections.Generic;

/// <summary>
/// The answer to a ping: the statistics level (0: unchanged) and the gifts received since.
/// </summary>
public class P
{
	public int sl;
	public GiftList gifts;

	public class GiftList : List<GiftResponse>
	{
		public bool IsEmpty ()
		{
			return Count == 0;
		}
	}
}
