/*
 * Level script with the same layout as the other nature levels but a different set of units. Ten
 * small scorpions and two scorpions are spawned hostile to all players. Two Hammers and a fixed
 * small cannon join the computer ally. A small allied steam tank walks a loop between MeetingPoint
 * and MeetingPoint1 with its AI off. Its AI is switched on when the hero wait with 5 returns or
 * when its health drops below 99%, whichever happens first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Nature23Scenario : NativeScenario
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
    public Node SpawnPoint11;
    public Node SpawnPoint12;
    public Node MeetingPoint;
    public Node MeetingPoint1;
    public Node MeetingPoint2;
    public AudioClip helloSound;
    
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
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint1);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint2);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint3);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint4);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint5);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint6);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint7);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint8);
        Spawn(MonsterKind.ScorpionSmall, Player.AgainstAll, SpawnPoint9);
        // SpawnPoint9 and SpawnPoint7 each get a second, larger scorpion on top of the small one
        // spawned there above.
        Spawn(MonsterKind.Scorpion, Player.AgainstAll, SpawnPoint9);
        Spawn(MonsterKind.Scorpion, Player.AgainstAll, SpawnPoint7);
		
	Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint10);
	Spawn(MonsterKind.Hammer, Player.ComputerAlly, SpawnPoint11);
	// The cannon has simple AI with movement off, so it fights from SpawnPoint12. No field keeps a
	// reference to it.
	Monster katjusha = Spawn(MonsterKind.CannonSmall, Player.ComputerAlly, SpawnPoint12, false);
		katjusha.SetSimpleAi();
		katjusha.ai.AllowMove = false;
		katjusha.ai.Enable();	
		
	// The tank has no spawn node. Cr1 is set here before CR1HP and the patrol steps read it.
	Cr1 = Spawn(MonsterKind.SteamTankSmall, Player.ComputerAlly, null, false);
		Cr1.ai.Disable();
		Cr1.SetTargetNode(MeetingPoint);
		StartCoroutine("PatroleStep1");
		StartCoroutine(CR1HP());
		// The hero wait uses 5 here, against 6 in the elf-archer level.
		yield return StartCoroutine(WaitForHeroAppearsAt (Cr1,5));
		Cr1.ai.Enable();
	}
        
        IEnumerator CR1HP() {
            yield return StartCoroutine(WaitForUnitHpLessPercent (Cr1.attackable, 0.99f));
            Cr1.ai.Enable();
        }
		
	/// <summary>
	/// Same four-step loop as the elf-archer level: wait at MeetingPoint, retarget MeetingPoint1,
	/// wait there, retarget MeetingPoint. The loop keeps calling SetTargetNode after the AI is
	/// enabled, and stops only at the first step that starts after Cr1 dies.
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
