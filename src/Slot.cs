/*
 * A clickable build location. ManualStart finds its Node and Spawn components, and it must run
 * before ManualStart2, which calls each spawn's OnCreate. Enabled, toggled through the SetEnabled
 * methods, decides whether clicks are accepted and whether the slot's renderers and lights show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Slot : Script
{
    internal bool Enabled;
    internal Node Node;
    List<Spawn> Spawns;
    internal BuildingSpawn buildingSpawn;
    internal MonsterSpawn monsterSpawn;

    public void ManualStart()
    {
        Enabled = true;
        Node = GetComponentAssert<Node>();
        Spawns = GetComponents<Spawn>().ToList();
        foreach (Spawn spawn in Spawns)
        {
            // The ?? keeps the first BuildingSpawn and the first MonsterSpawn found.
            buildingSpawn = buildingSpawn ?? spawn as BuildingSpawn;
            monsterSpawn = monsterSpawn ?? spawn as MonsterSpawn;
        }
        if (Node == null)
        {
            throw new Exception(string.Format("Slot {0} has no node", name));
        }
    }

    public void ManualStart2()
    {
        foreach (var item in Spawns)
        {
            item.OnCreate();    
        }
    }

    private void OnMouseDownManual()
    {

    }

    void OnMouseDown()
    {
        if (Enabled)
        {
            // The UI's select delegate must accept this slot and the spot must be visible to the
            // local player. Then the build delegate runs and the UI status resets to normal.
            if (The.ui.uiStatus.selectSlotDlegate != null &&
                The.ui.uiStatus.selectSlotDlegate(this) &&
                The.Players.Local.Vision.IsVisible(transform.position))
            {
                The.ui.uiStatus.buildSlotDlegate(this);
                The.ui.uiStatus = UIStatus.Normal();
            }
        }
    }

    public void SetEnabled(bool e)
    {
        SetEnabledLocal(e);
        if (NetworkLogic.IsNetworkGame())
        {
            // Sent to others only, since this peer already applied the change above.
            networkView.RPC("SetEnabledRPC", RPCMode.Others, e);
        }
    }

    [RPC]
    void SetEnabledRPC(bool e)
    {
        SetEnabledLocal(e);
    }

    public void SetEnabledLocal(bool e)
    {
        foreach (var item in GetComponentsInChildren<Renderer>())
        {
            // Children named "Edge" stay visible whatever the state.
            if (item.name != "Edge")
                item.enabled = e;
        }

        foreach (var item in GetComponentsInChildren<Light>())
        {
            if (item.name != "Edge")
                item.enabled = e;
        }


        Enabled = e;
    }

    public bool CanBuildOnSlotAny()
    {
        // True only for an empty, visible slot with a building spawn whose allowed-role list is
        // not empty.
        return buildingSpawn != null && buildingSpawn.building == null && The.Players.Local.Vision.IsVisible(transform.position) &&
            buildingSpawn.GetAllowedBuildings().Any();
    }
}
