using System;
using UnityEngine;

public class SkirmishAI : MonoBehaviour
{
    internal PlayerClass player;

    public void ManualStart(PlayerClass player, SkirmishConfig config)
    {
        this.player = player;
        player.Control = PlayerControl.Computer;
        StartCoroutine("Run");
    }

    System.Collections.IEnumerator Run()
    {
        throw new NotImplementedException();
    }
}
