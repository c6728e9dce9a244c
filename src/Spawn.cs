/*
 * Base for components that sit on a Slot. Awake caches the slot and the first child renderer.
 * IsAllowedToBuid maps WhoCanBuild to players: Human also admits Network1, and Computer also
 * admits Network2.
 */
using UnityEngine;
using System;

public abstract class Spawn : Script 
{
    internal Slot slot;
    public WhoCanBuildEnum WhoCanBuild;
    internal Renderer childRender;

    void Awake()
    {
        slot = GetComponentAssert<Slot>();
        childRender = GetComponentInChildren<Renderer>();
    }
    
    public bool IsAllowedToBuid(PlayerClass somePlayer)
    {
        switch (WhoCanBuild)
        {
            case WhoCanBuildEnum.All:
                return true;
            case WhoCanBuildEnum.None:
                return false;
            case WhoCanBuildEnum.Human:
                return somePlayer.player == Player.Human || somePlayer.player == Player.Network1;
            case WhoCanBuildEnum.Computer:
                return somePlayer.player == Player.Computer || somePlayer.player == Player.Network2;
            default:
                // A value outside the four handled cases throws instead of refusing.
                throw new Exception("Unknown WhoCanBuild value " + WhoCanBuild);
        }
    }


    public abstract void OnCreate();
}
