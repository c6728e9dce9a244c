/*
 * Picks one asset bundle server per device by hashing its device ID.
 */
using UnityEngine;
using System.Collections.Generic;

internal class AssetBundleServers : List<string>
{
	public string GetPath()
	{
		return this[Mathf.Abs(Encryption.HashInt(GlobalSetup.DeviceID))%Count];
	}
}
