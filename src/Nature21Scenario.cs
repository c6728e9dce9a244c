/*
 * Level script that spawns the human hero and starts separate coroutines for the win check, the
 * lose check and the enemy creeps. The creep coroutine places one scorpion and ten small
 * scorpions, plus an elf archer boss trailed by three archers. The boss starts with its AI off and
 * walks a loop between MeetingPoint and MeetingPoint1. Its AI is switched on when the hero wait
 * with 6 returns or when its health drops below 99%, whichever happens first. The loop is a chain
 * of four coroutines started by name, each starting the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Nature21Scenario : NativeScenario
{
    public Node HeroSpawn;
    public Node SpawnPoint;
    public Node SpawnPoint1;
    public Node SpawnPoint2;
    public Node SpawnPoint3;
    public Node SpawnPoint4;
    public Node SpawnPoint5;
    public Node SpawnPoint6;
    public Node SpawnPoint7;
    public Node SpawnPoint8;
    public Node SpawnPoint9;
    public Node SpawnPoint10;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;
    
    /// <summary>
    /// Set in Creep1 before CR1HP and the patrol steps start, and read by all of them.
    /// </summary>
    Monster Cr1;

    protected override void StartScenario()
    {
        hero = SpawnHero(Player.Human, HeroSpawn);
        StartCoroutine(MainScenario());
        StartCoroutine(Creep1());
        StartCoroutine(LoseCondition());
        StartCoroutine(WinCondition());
    }
    
    IEnumerator MainScenario ()
    {
        yield break;
    }
	
    IEnumerator LoseCondition()
    {
        // On a loss the screen goes cinematic and pauses three seconds before Lose. The win path
        // below has no such pause.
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

	IEnumerator Creep1() {
        Spawn(MonsterKind.Scorpion, Player.Computer, SpawnPoint);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint1);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint2);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint3);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint4);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint5);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint6);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint7);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint8);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint9);
        Spawn(MonsterKind.ScorpionSmall, Player.Computer, SpawnPoint10);
		
		// The boss has no spawn node. The archers follow its graph traveler at offsets 2, 3 and
		// 4.5, so they trail behind it in a column.
		Cr1 = Spawn(MonsterKind.ElfArcherBoss, Player.Computer, null, false);
		var eS1 = Spawn(MonsterKind.ElfArcher, Player.Computer);
                eS1.Follow(Cr1.graphTraveler,+2f);
                var eS2 = Spawn(MonsterKind.ElfArcher, Player.Computer);
                eS2.Follow(Cr1.graphTraveler,+3f);
                var eS3 = Spawn(MonsterKind.ElfArcher, Player.Computer);
                eS3.Follow(Cr1.graphTraveler,+4.5f);

		// With the AI off the boss only walks to its target nodes. Either CR1HP or the hero wait
		// below switches the AI back on.
		Cr1.ai.Disable();
		Cr1.SetTargetNode(MeetingPoint);
		// A coroutine started by string name can be stopped by StopCoroutine with the same name,
		// which the patrol steps rely on.
		StartCoroutine("PatroleStep1");
		StartCoroutine(CR1HP());
		yield return StartCoroutine(WaitForHeroAppearsAt (Cr1,6));
		Cr1.ai.Enable();
	}
        
        IEnumerator CR1HP() {
            // Any damage that brings the boss under 99% health wakes it, even if the hero has not
            // come close.
            yield return StartCoroutine(WaitForUnitHpLessPercent (Cr1.attackable, 0.99f));
            Cr1.ai.Enable();
        }
		
	/// <summary>
	/// Waits until the boss is near MeetingPoint (3) and pauses three seconds. Then step 2 targets
	/// MeetingPoint1, step 3 waits there, and step 4 retargets MeetingPoint and restarts step 1.
	/// Life is checked only when a step begins, so the loop ends at the first step that starts
	/// after the boss dies.
	/// </summary>
	IEnumerator PatroleStep1() {
		if (Cr1.IsAlive()) {
			yield return StartCoroutine(WaitForUnitAppearsAt (Cr1,MeetingPoint,3));
			yield return new WaitForSeconds(3);
			StartCoroutine("PatroleStep2");
		} else  StopCoroutine("PatroleStep1");
	}
	
	IEnumerator PatroleStep2() {
		if (Cr1.IsAlive()) {
			Cr1.SetTargetNode(MeetingPoint1);
			StartCoroutine("PatroleStep3");
			yield break;
		} else  StopCoroutine("PatroleStep2");	
	}
	
	IEnumerator PatroleStep3() {
		if (Cr1.IsAlive()) {
		yield return StartCoroutine(WaitForUnitAppearsAt (Cr1,MeetingPoint1,3));
		yield return new WaitForSeconds(3);
		StartCoroutine("PatroleStep4");
		} else  StopCoroutine("PatroleStep3");
	}

	IEnumerator PatroleStep4() {
		if (Cr1.IsAlive()) {
			Cr1.SetTargetNode(MeetingPoint);
			StartCoroutine("PatroleStep1");
			yield break;
		} else  StopCoroutine("PatroleStep4");
	}
}
