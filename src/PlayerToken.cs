/*
 * Holds one player token string, which starts empty rather than null.
 */
using UnityEngine;

class PlayerToken
{
	public string playerToken = string.Empty;
}
