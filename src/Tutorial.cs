using System;
using System.Collections;
using UnityEngine;

public class Tutorial : NativeScenario
{
    public static bool ShouldBuildRevoGirl()
    {
        return !GlobalSetup.AllowAutoResearchUnits;
    }

    public IEnumerator SetNight(float duration, Color ambientColor)
    {
        float start = Time.time;
        while (Time.time - start < duration)
        {
            The.gameLogic.SetNight((Time.time - start) / duration, ambientColor);
            yield return null;
        }
        The.gameLogic.SetNight(1, ambientColor);
    }

    public IEnumerator WaitForDialogClose()
    {
        while (Dialogs.HasOpenDialogs())
            yield return null;
    }

    public IEnumerator WaitForAnyBuildingAtSlotOrQueued(BuildingSpawn spawn)
    {
        while (spawn.building == null)
            yield return null;
    }

    public IEnumerator HeroHP()
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial1_LumbermillConstruction(Monster speaker, BuildingSpawn spawn, string dialog)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial2_UpgradeTier(Monster speaker, string dialog, string goal)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial3_ResearchRevoGirls()
    {
        throw new NotImplementedException();
    }

    public IEnumerator BuildFirstRevogirl(Monster speaker)
    {
        throw new NotImplementedException();
    }

    public IEnumerator BuildSecondRevogirl()
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial5_HeroMove(Monster speaker, Node target)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial7_HeroShoot(Monster speaker, Monster shooter)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial7_Reinforcements()
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial8_UpgradeLumbermill(BuildingSpawn spawn, Monster speaker)
    {
        throw new NotImplementedException();
    }

    public IEnumerator Tutorial_LearnJetPack(Monster speaker)
    {
        throw new NotImplementedException();
    }
}
