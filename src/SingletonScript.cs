using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One live instance per concrete type: the first to register is the master and survives scene loads; later ones destroy themselves.
/// </summary>
public class SingletonScript : MonoBehaviour
{
	static readonly Dictionary<Type, SingletonScript> masters = new Dictionary<Type, SingletonScript> ();

	public bool Master
	{
		get
		{
			SingletonScript master;
			return masters.TryGetValue (GetType (), out master) && master == this;
		}
	}

	protected bool RegisterSingleton ()
	{
		SingletonScript master;
		if (masters.TryGetValue (GetType (), out master) && master != null && master != this)
		{
			Destroy (gameObject);
			return false;
		}
		masters [GetType ()] = this;
		DontDestroyOnLoad (gameObject);
		ManualInit ();
		return true;
	}

	protected virtual void ManualInit ()
	{
	}
}
