/*
 * Loads the Multiplayer scene when the session is neither a Network nor a Skirmish game.
 */
using UnityEngine;

public class RedirectToMultiplayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Session.GameType != GameType.Network && Session.GameType != GameType.Skirmish) {
			Application.LoadLevel("Multiplayer");
		}
	}

}
