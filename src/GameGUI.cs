using System;
using System.Collections.Generic;
using UnityEngine;

public class GameGUI : GuiBase
{
    public Transform bottomButtonPanel;
    public Transform bottomButtonPanelLeft;
    public Transform bottomButtonPanelRight;
    public Cinematic cinematic;

    internal SmallUpgradeButton tierButton;
    internal HPListener hpListener;
    internal readonly List<AbilityButton> abilityButtons = new List<AbilityButton>();
    internal readonly List<SmallUpgradeButton> smallUpgradeButtons = new List<SmallUpgradeButton>();
    internal readonly Dictionary<ResourceType, List<IResourcesListener>> resourceListeners = new Dictionary<ResourceType, List<IResourcesListener>>();
    internal readonly Dictionary<ResourceType, Vector3> resourcePositions = new Dictionary<ResourceType, Vector3>();

    public void OnGameStartGui()
    {
        throw new NotImplementedException();
    }

    public void OnPause()
    {
    }

    public void OnUnpause()
    {
    }

    public void CloseInGameMenu()
    {
    }

    public void ShowGameGUI()
    {
        throw new NotImplementedException();
    }

    public void NotifyResourcesGathered()
    {
        UpdateResourceListeners();
    }

    public void SetGoalTemp(string text, bool temporary)
    {
        The.ui.SetGoalUntranslated(text, temporary);
    }

    public void UpdateSpellButtons()
    {
        throw new NotImplementedException();
    }

    public void ReorderUpgradebuttons(bool animate)
    {
        throw new NotImplementedException();
    }

    public SmallBuildPanel CreateBuildingSpawnListener(BuildingSpawn buildingSpawn)
    {
        throw new NotImplementedException();
    }

    public void AnimatePrice(GameResources cost, int offset, Vector3 position)
    {
        throw new NotImplementedException();
    }

    public void AnimateBuildIcon(bool animate)
    {
        throw new NotImplementedException();
    }

    public void AnimateSpawnButton(BuildingSpawn buildingSpawn, BuildingRole buildingRole, bool animate)
    {
        throw new NotImplementedException();
    }

    public void AnimateMonsterUI(MonsterKind monsterKind, bool animate, bool research = false)
    {
        throw new NotImplementedException();
    }

    public float GetCameraHeight()
    {
        return Camera.main.orthographicSize * 2f;
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return Camera.main.WorldToScreenPoint(position);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return Camera.main.ScreenToWorldPoint(position);
    }
}
