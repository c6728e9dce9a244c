using System;
using UnityEngine;

public class SkirmishAI : MonoBehaviour
{
    internal PlayerClass player;
    internal SkirmishConfig config;

    public void ManualStart(PlayerClass player, SkirmishConfig config)
    {
        this.player = player;
        this.config = config;
        player.Control = PlayerControl.Computer;
        StartCoroutine("Run");
    }

    System.Collections.IEnumerator Run()
    {
        throw new NotImplementedException();
    }
}
