using System.Collections;
using UnityEngine;

/// <summary>
/// The computer's waves: after the difficulty's first delay, and then after each delay between waves, one unit of each kind
/// its race has in the tiers its Main has reached comes from its start.
/// </summary>
public class Waves : MonoBehaviour
{
    public void StartWaves()
    {
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(DifficultyLevelsSetup.GetSetting(DifficultySetting.FirstWaveDelay, Session.DifficultyLevel));
        while (!The.gameLogic.GameEnded)
        {
            PlayerClass computer = The.Players.Computer;
            if (computer != null)
                foreach (MonsterKind kind in TiersSetup.GetMonsters(computer.Race, computer.CurrentTier))
                    The.gameLogic.AddMonster(computer, kind);
            yield return new WaitForSeconds(DifficultyLevelsSetup.GetSetting(DifficultySetting.DelayBetweenWaves, Session.DifficultyLevel));
        }
    }
}
