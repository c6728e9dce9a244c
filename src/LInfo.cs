using System.Collections.Generic;

/// <summary>
/// The lobby server list the directory serves.
/// </summary>
public class LInfo
{
	public List<Address> s = new List<Address> ();

	public class Address
	{
		public string url;
	}
}
