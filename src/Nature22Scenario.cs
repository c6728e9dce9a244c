/*
 * Level script that spawns the hero, starts the win and lose checks, and places two dragons
 * hostile to all players as stationary guards. Each dragon runs its own cycle. When its health
 * drops, it may move. When it reaches its meeting point, its AI is turned off and it is sent right
 * until it is back near its spawn. There it becomes stationary again, and after three seconds the
 * health watch is set up once more. The two dragons differ only in their nodes and the value 12 or
 * 11.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Nature22Scenario : NativeScenario
{
    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;
    
    /// <summary>
    /// Set in Guard, then read by each dragon's health and range coroutines.
    /// </summary>
    Monster Dragon1;
    Monster Dragon2;

    protected override void StartScenario()
    {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        StartCoroutine(Guard());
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

    IEnumerator Guard() {
	// Simple AI with movement off lets the dragon attack from where it stands. AllowMove is set
	// before the AI is enabled.
	Dragon1 = Spawn(MonsterKind.Dragon, Player.AgainstAll, SpawnPoint, true); 
        Dragon1.SetSimpleAi();
	Dragon1.ai.AllowMove = false;
	Dragon1.ai.Enable();
	
	Dragon2 = Spawn(MonsterKind.Dragon, Player.AgainstAll, SpawnPoint1, true);
        Dragon2.SetSimpleAi();
	Dragon2.ai.AllowMove = false;
	Dragon2.ai.Enable();
	
	StartCoroutine(Dragon1HP());
	StartCoroutine(Dragon2HP());
        yield break;	
    }
	
    IEnumerator Dragon1HP() {
	// Any damage below 99%, and once re-armed any new hit, lets the dragon chase; Dragon1Range then
	// caps how far the chase goes.
	yield return StartCoroutine(WaitForUnitHpLessPercent (Dragon1.attackable, Mathf.Min(0.99f, Dragon1.attackable.HpPercent)));
        // Only movement is unlocked here, because the AI is already running from Guard or from the
        // previous range cycle.
        Dragon1.ai.AllowMove = true;
	StartCoroutine(Dragon1Range());
    }
	
    IEnumerator Dragon2HP() {
	yield return StartCoroutine(WaitForUnitHpLessPercent (Dragon2.attackable, Mathf.Min(0.99f, Dragon2.attackable.HpPercent)));
        Dragon2.ai.AllowMove = true;
	StartCoroutine(Dragon2Range());
    }
	
    /// <summary>
    /// Life is checked again after each wait, because the dragon can die while a wait is running.
    /// </summary>
    IEnumerator Dragon1Range() {
		if (Dragon1.IsAlive()) {
                yield return StartCoroutine(WaitForUnitAppearsAt (Dragon1,MeetingPoint,12));
			if (Dragon1.IsAlive()) {
				// The AI is turned off first, so that chasing does not override the forced move.
				Dragon1.ai.Disable();
				Dragon1.StartMove(GraphDirection.Right);
			}
		}
            if (Dragon1.IsAlive()) {    
            yield return StartCoroutine(WaitForUnitAppearsAt (Dragon1,SpawnPoint,2));
                if (Dragon1.IsAlive()) {
                    // Once the dragon is back near its spawn (2), it returns to the stationary
                    // guard state from Guard.
                    Dragon1.ai.AllowMove = false;
                    Dragon1.ai.Enable();
                }
            }
        // The pause runs even if the dragon has died. The cycle ends there, because a new health
        // watch is started only for a living dragon.
        yield return new WaitForSeconds(3);
        if (Dragon1.IsAlive()) {
            StartCoroutine(Dragon1HP());
        }
    }
	
    /// <summary>
    /// Same cycle as Dragon1Range, using MeetingPoint1 and the value 11.
    /// </summary>
    IEnumerator Dragon2Range() {
		if (Dragon2.IsAlive()) {
                yield return StartCoroutine(WaitForUnitAppearsAt (Dragon2,MeetingPoint1,11));
			if (Dragon2.IsAlive()) {
				Dragon2.ai.Disable();
				Dragon2.StartMove(GraphDirection.Right);
			}
		}
            if (Dragon2.IsAlive()) {    
            yield return StartCoroutine(WaitForUnitAppearsAt (Dragon2,SpawnPoint1,2));
                if (Dragon2.IsAlive()) {
                    Dragon2.ai.AllowMove = false;
                    Dragon2.ai.Enable();
                }
            }
        yield return new WaitForSeconds(3);
        if (Dragon2.IsAlive()) {
            StartCoroutine(Dragon2HP());
        }
    }
}
