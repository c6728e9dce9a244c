/*
 * Wraps a Unity WWW object that is fixed at construction.
 */
using UnityEngine;

public class WWWRequest
{
	public readonly WWW www;

	public WWWRequest (WWW www)
	{
		this.www = www;
	}
}
