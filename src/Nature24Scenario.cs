/*
 * Minimal level script that spawns the human hero and runs only the shared win and lose flows,
 * with no scripted units. On a loss it enters cinematic mode and waits three seconds before Lose.
 * On a win it collects all resources, sets the goal text, moves all monsters right and calls Win
 * at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Nature24Scenario : NativeScenario
{
    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;

    
    protected override void StartScenario()
    {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        StartCoroutine(LoseCondition());
        StartCoroutine(WinCondition());
    }
    
    IEnumerator MainScenario ()
    {
        yield break;
    }
    
    IEnumerator LoseCondition()
    {
        yield return StartCoroutine(DefaultLoseCondition());        
        The.ui.SetCinematicMode(true);
        yield return new WaitForSeconds(3);
        Lose();
    }

    IEnumerator WinCondition()
    {
        yield return DefaultWinCondition();
        The.ui.SetCinematicMode(true);
        GameLogic.CollectAllResources();
        The.ui.SetGoal("Good game!");
		
        MoveAllMonstersToRight();
        Win();
    }
}
