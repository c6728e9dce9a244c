/// <summary>
/// Runs a scripted level as concurrent Unity coroutines launched from StartScenario: a main
/// dialog-and-goal line, two escorted squads, and watchers for the default lose and win conditions.
/// Each squad spawns at 0.85 scale, invulnerable, with hidden health bars, and its followers are
/// chained to the leader or to another member. Per-unit coroutines restore each unit once it
/// reaches the squad's reveal node, send it to the squad's destination node, and five seconds later
/// re-chain it and clear its invulnerability. The second squad spawns only after the hero reaches
/// MeetingPoint2. After the default win condition, both sides pour waves into the end nodes while
/// the hero is driven left, and the level is won by whichever comes first: LastPush's distance
/// check or End's ten-second timer, each of which checks WinLevelCalled before calling PreWin and
/// Win.
/// </summary>
internal class Level10scenario : NativeScenario
{

	public UnityEngine.AudioClip helloSound;
	
	/// <summary>
	/// Hero spawn node, and also the reference point for LastPush's final 105-unit distance check.
	/// </summary>
	public Node HeroSpawn;
	
	public Node CaneraPoint;
	
	/// <summary>
	/// Destination of the first squad; Leader1's AI is switched on when it reaches this node, and
	/// members are sent here after their reveal.
	/// </summary>
	public Node MeetingPoint;
	/// <summary>
	/// Reveal node for the first squad, where each unit returns to full scale and shows its health
	/// bar.
	/// </summary>
	public Node MeetingPoint1;
	/// <summary>
	/// The hero reaching this node, checked with 2f, is what starts SquadeTwo.
	/// </summary>
	public Node MeetingPoint2;
	/// <summary>
	/// Reveal node for the second squad, playing the role MeetingPoint1 plays for the first.
	/// </summary>
	public Node MeetingPoint3;
	/// <summary>
	/// Destination of the second squad; Leader2's AI is switched on when it gets here.
	/// </summary>
	public Node MeetingPoint4;
	
	/// <summary>
	/// Spawn node for every unit of the first squad.
	/// </summary>
	public Node MonsterSpawn;
	
	/// <summary>
	/// Spawn node for every unit of the second squad.
	/// </summary>
	public Node MonsterSpawn1;
	public Node MonsterSpawn2;
	
	/// <summary>
	/// Spawn node for the computer's final waves in LastResist.
	/// </summary>
	public Node LastPoint;
	/// <summary>
	/// Spawn node for the hero side's final waves, and the target of LastPush's 18-unit approach
	/// loop.
	/// </summary>
	public Node LastPoint2;
	public Node LastPoint3;
	

	/// <summary>
	/// First squad leader, owned by ComputerAlly; S1member3 and S1member7 follow its graphTraveler,
	/// so it must be assigned before they spawn.
	/// </summary>
	private Monster Leader1;
	
	private Monster S1member3;
	
	private Monster S1member5;
	
	private Monster S1member6;
	
	private Monster S1member7;
	
	private Monster S1member8;
	
	private Monster S1member9;
	/// <summary>
	/// Second squad leader, owned by Computer; S2member1 and S2member7 follow its graphTraveler.
	/// </summary>
	private Monster Leader2;
	
	private Monster S2member1;
	
	private Monster S2member4;
	
	private Monster S2member7;
	
	private Monster S2member8;
	
	private Monster S2member9;
	
	

	/// <summary>
	/// The hero is spawned before any coroutine starts because MainScenario, Cannon1, LastPush and
	/// WinCondition all read this.hero; the four coroutines then run side by side, none waiting for
	/// another.
	/// </summary>
	protected override void StartScenario()
	{
		hero = this.SpawnHero(Player.Human, this.HeroSpawn);
		base.StartCoroutine(this.MainScenario());
		base.StartCoroutine(this.SquadeOne());
		base.StartCoroutine(this.LoseCondition());
		base.StartCoroutine(this.WinCondition());
	}

	private System.Collections.IEnumerator MainScenario()
	{
		The.ui.SetCinematicMode(true, false);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		// Both lines go to ShowDialogsList with 0.5f, and the coroutine is awaited, so cinematic
		// mode ends and the goal appears only after both dialogs have played.
		yield return base.StartCoroutine(this.ShowDialogsList(0.5f, new DialogConfig[]{new DialogConfig(this.hero, "hum_mis_10_in_01_vince", 4.5f, null, "start", false), new DialogConfig(this.hero, "hum_mis_10_in_02_vince", 4.5f, null, "start", false)}));
		The.ui.SetCinematicMode(false, false);
		The.ui.SetGoal("tut_step_07R_goa_02", new object[0]);
		// Cannon1 is started, not awaited, so the MeetingPoint2 wait below begins in the same
		// frame and the cannon scene plays while the hero moves.
		base.StartCoroutine(this.Cannon1());
		yield return base.StartCoroutine(this.WaitForHeroAppearsAt(this.MeetingPoint2, 2f));
		// SquadeTwo's own 2-second delay then adds to this, so the second squad appears at least 2
		// s after the hero reaches MeetingPoint2.
		base.StartCoroutine(this.SquadeTwo());
		yield break;
	}

	/// <summary>
	/// Cannon scene timeline from its start: cannon spawns at 10 s, its line plays at 10.5 s, the
	/// camera returns to the hero and unlocks at 12.9 s, and the hero's reply plays at 13.9 s.
	/// </summary>
	private System.Collections.IEnumerator Cannon1()
	{
		yield return new UnityEngine.WaitForSeconds(10f);
		// The cannon is on the hero's side and no spawn node is passed; the returned unit is kept
		// so the vision, camera and dialog below can use it.
		this.S1member5 = this.Spawn(MonsterKind.Cannon, Player.Human, null, false, default(int?), true);
		The.Players.Human.Vision.UpdateVision(this.S1member5.transform, 7f);
		The.ui.CameraFollow(this.S1member5.transform, 30f, 0f);
		// The camera stays locked on the cannon until UnlockCamera after the 2.4 s wait; the
		// follow back to the hero is set before the unlock.
		The.ui.LockCamera();
		yield return new UnityEngine.WaitForSeconds(0.5f);
		ShowDialog(new DialogConfig(this.S1member5, "hum_mis_10_ig_01_cannon", 3.5f, null, null, false), false);
		yield return new UnityEngine.WaitForSeconds(2.4f);
		The.ui.CameraFollow(this.hero.transform, 1f, 2f);
		The.ui.UnlockCamera();
		yield return new UnityEngine.WaitForSeconds(1f);
		ShowDialog(new DialogConfig(this.hero, "hum_mis_10_ig_02_vince", 3f, null, null, false), false);
		yield return new UnityEngine.WaitForSeconds(2f);
		yield break;
	}
	
	private System.Collections.IEnumerator LoseCondition()
	{
		// Awaits DefaultLoseCondition, then holds cinematic mode for 3 s so the loss is seen
		// before Lose is called.
		yield return base.StartCoroutine(this.DefaultLoseCondition());
		The.ui.SetCinematicMode(true, false);
		yield return new UnityEngine.WaitForSeconds(3f);
		this.Lose();
		yield break;
	}

	private System.Collections.IEnumerator WinCondition()
	{
		// The default win check is yielded as a nested enumerator; everything below runs only once
		// it finishes.
		yield return this.DefaultWinCondition();
		// The hero is made invulnerable before the final waves spawn, so the scripted ending
		// cannot kill it.
		this.hero.attackable.SetInvul();
		// LastPush and LastResist start in the same frame and run in parallel, so the two sides'
		// waves arrive at their end nodes together.
		base.StartCoroutine(this.LastPush());
		base.StartCoroutine(this.LastResist());
		The.ui.SetCinematicMode(true, false);
		GameLogic.CollectAllResources();
		The.ui.ClearGoal();
		yield break;
	}

	/// <summary>
	/// Hero-side final waves at LastPoint2, interleaved with scripted hero movement, ending in the
	/// win.
	/// </summary>
	private System.Collections.IEnumerator LastPush()
	{
		// Four RevoGirls, 0.5 s apart, take 2 s before the dialog below.
		this.Spawn(MonsterKind.RevoGirl, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.RevoGirl, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.RevoGirl, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.RevoGirl, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		ShowDialog(new DialogConfig(this.hero, "hum_mis_10_ou_03_vince", 2f, null, "end", false), false);
		// Moves the hero left one step per frame until it is within 18 units of LastPoint2; the
		// loop has no other exit, so the later waves wait on it.
		while (UnityEngine.Vector3.Distance(this.LastPoint2.transform.position, this.hero.transform.position) > 18f)
		{
			The.Players.Local.MoveHero(GraphDirection.Left);
			yield return null;
		}
		// After the approach, the waves total 17 s of waits: saws 3 × 1 s, hammers 4 × 0.5 s,
		// copters 3 × 2 s, then tanks 1 s and 5 s.
		this.Spawn(MonsterKind.SawMachine, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.SawMachine, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.SawMachine, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Hammer, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Hammer, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Hammer, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Hammer, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.SteamoCopter, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Spawn(MonsterKind.SteamoCopter, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Spawn(MonsterKind.SteamoCopter, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Spawn(MonsterKind.SteamTankSmall, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.SteamTankSmall, Player.Human, this.LastPoint2, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(5f);
		// Unlike the other ShowDialog calls, its result is yielded here, so the following line
		// waits on it while the next call is not waited on.
		yield return this.ShowDialog(new DialogConfig(this.hero, "hum_mis_10_ou_01_vince", 4f, null, "end", false), false);
		this.ShowDialog(new DialogConfig(this.hero, "hum_mis_10_ou_02_vince", 3f, null, "end", false), false);
		// From here two win paths race: the End timer and the distance loop below.
		this.MoveAllMonstersToLeft();
		base.StartCoroutine(this.End());
		// Drives the hero left each frame until it is within 105 units of HeroSpawn; if End has
		// already won, the WinLevelCalled check exits before PreWin and Win could run a second
		// time.
		while (UnityEngine.Vector3.Distance(this.HeroSpawn.transform.position, this.hero.transform.position) > 105f)
		{
			if (The.gameLogic.WinLevelCalled)
				yield break;
			The.Players.Local.MoveHero(GraphDirection.Left);
			yield return null;
		}
		this.PreWin();
		this.Win();
		yield break;
	}

	/// <summary>
	/// Fallback win ten seconds after LastPush starts it; for example, if the hero is still 150
	/// units from HeroSpawn at that point, this path calls PreWin and Win, and LastPush's loop then
	/// stops on WinLevelCalled.
	/// </summary>
	private System.Collections.IEnumerator End()
	{
		yield return new UnityEngine.WaitForSeconds(10f);
		if (The.gameLogic.WinLevelCalled)
			yield break;
		this.PreWin();
		this.Win();
		yield break;
	}

	/// <summary>
	/// Computer-side final waves at LastPoint: 23 spawns over 16.7 s of waits, running alongside
	/// LastPush and with no win or lose check of their own.
	/// </summary>
	private System.Collections.IEnumerator LastResist()
	{
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Mastadont, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Mastadont, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Scorpion, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Scorpion, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Scorpion, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.Scorpion, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.EagleBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Eagle, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Eagle, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.3f);
		this.Spawn(MonsterKind.ElfArcher, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.3f);
		this.Spawn(MonsterKind.ElfArcherBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.3f);
		this.Spawn(MonsterKind.ElfArcherBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.3f);
		this.Spawn(MonsterKind.ScorpionBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.ScorpionBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		this.Spawn(MonsterKind.MastadontBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Spawn(MonsterKind.EagleBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.EntBoss, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		this.Spawn(MonsterKind.Eagle, Player.Computer, this.LastPoint, false, default(int?), true);
		yield return new UnityEngine.WaitForSeconds(1f);
		yield break;
	}

	/// <summary>
	/// Builds the first escort squad in three batches, at 2 s, 8 s, 11 s and 13 s after start: the
	/// leader with two followers, then one Eagle, then two EagleSmall.
	/// </summary>
	private System.Collections.IEnumerator SquadeOne()
	{
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Leader1 = this.Spawn(MonsterKind.Druid, Player.ComputerAlly, this.MonsterSpawn, true, default(int?), true);
		// Leader gets 1000 max HP and 500 auto-heal while travelling; auto-heal drops to 100 once
		// it reaches MeetingPoint.
		this.Leader1.attackable.SetMaxHpCinematic(1000f);
		this.Leader1.SetScale(0.85f);
		this.Leader1.attackable.AutoHealSpeed = 500f;
		this.Leader1.healthBar.visible = false;
		this.Leader1.attackable.SetInvul();
		// AI is off so the leader only travels the path from SetTargetNode at speed 2.5; the AI is
		// switched back on at MeetingPoint.
		this.Leader1.ai.Disable();
		this.Leader1.graphTraveler.SetSpeed(2.5f);

		this.S1member3 = this.Spawn(MonsterKind.ElfArcher, Player.ComputerAlly, this.MonsterSpawn, false, default(int?), true);
		this.S1member3.attackable.SetInvul();
		this.S1member3.SetScale(0.85f);
		this.S1member3.healthBar.visible = false;
		// S1member3 trails the leader at 3f and S1member6 trails S1member3 at 5f, forming a chain,
		// so each followed unit must already be assigned.
		this.S1member3.Follow(this.Leader1.graphTraveler, 3f);

		this.S1member6 = this.Spawn(MonsterKind.Mastadont, Player.ComputerAlly, this.MonsterSpawn, false, default(int?), true);
		this.S1member6.attackable.SetInvul();
		this.S1member6.SetScale(0.85f);
		this.S1member6.healthBar.visible = false;
		this.S1member6.Follow(this.S1member3.graphTraveler, 5f);
		
		// The leader's target is set only after its first two followers are chained, so they leave
		// with it.
		this.Leader1.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(6f);
		this.S1member7 = this.Spawn(MonsterKind.Eagle, Player.ComputerAlly, this.MonsterSpawn, false, default(int?), true);
		this.S1member7.attackable.SetInvul();
		this.S1member7.SetScale(0.85f);
		this.S1member7.healthBar.visible = false;
		// The Eagle follows the leader directly, and both EagleSmall units follow the Eagle at 2f
		// and 4f.
		this.S1member7.Follow(this.Leader1.graphTraveler, 5f);
		
		yield return new UnityEngine.WaitForSeconds(3f);	
		
		this.S1member8 = this.Spawn(MonsterKind.EagleSmall, Player.ComputerAlly, this.MonsterSpawn, false, default(int?), true);
		this.S1member8.attackable.SetInvul();
		this.S1member8.SetScale(0.85f);
		this.S1member8.healthBar.visible = false;
		this.S1member8.Follow(this.S1member7.graphTraveler, 2f);
		
		yield return new UnityEngine.WaitForSeconds(2f);
		this.S1member9 = this.Spawn(MonsterKind.EagleSmall, Player.ComputerAlly, this.MonsterSpawn, false, default(int?), true);
		this.S1member9.attackable.SetInvul();
		this.S1member9.SetScale(0.85f);
		this.S1member9.healthBar.visible = false;
		this.S1member9.Follow(this.S1member7.graphTraveler, 4f);
		
		// The per-unit watchers start only after all six fields are set, because each one reads
		// its own unit and the unit it later re-follows.
		base.StartCoroutine(this.waitL1());
		base.StartCoroutine(this.waitS1M3());
		base.StartCoroutine(this.waitS1M6());
		base.StartCoroutine(this.waitS1M7());
		base.StartCoroutine(this.waitS1M8());
		base.StartCoroutine(this.waitS1M9());
		
		// Waits for the leader at MeetingPoint with 1f, then turns its AI on and lowers auto-heal
		// from 500 to 100.
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.Leader1, this.MeetingPoint, 1f));
		this.Leader1.ai.Enable();
		this.Leader1.attackable.AutoHealSpeed = 100f;
		// After the leader is active, this waits on WaitForHeroAppearsWith for the Druid kind with
		// 7f before calling Enable once more.
		yield return base.StartCoroutine(this.WaitForHeroAppearsWith(MonsterKind.Druid, 7f));
		this.Leader1.ai.Enable();
		yield break;
	}

	/// <summary>
	/// At MeetingPoint1 the leader is shown at full scale with its health bar but stays
	/// invulnerable 5 more seconds; it keeps its path, so no Unfollow is needed.
	/// </summary>
	private System.Collections.IEnumerator waitL1()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.Leader1, this.MeetingPoint1, 1f));
		this.Leader1.SetScale(1f);
		this.Leader1.healthBar.visible = true;
		yield return new UnityEngine.WaitForSeconds(5f);
		this.Leader1.attackable.ClearInvul();
		yield break;
	}	

	/// <summary>
	/// The member leaves the chain, walks straight to MeetingPoint, and after 5 s rejoins the
	/// leader at the same 3f gap used at spawn and becomes vulnerable.
	/// </summary>
	private System.Collections.IEnumerator waitS1M3()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S1member3, this.MeetingPoint1, 1f));
		this.S1member3.SetScale(1f);
		this.S1member3.healthBar.visible = true;
		this.S1member3.Unfollow();
		this.S1member3.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S1member3.Follow(this.Leader1.graphTraveler, 3f);
		this.S1member3.attackable.ClearInvul();
		yield break;
	}
		
	/// <summary>
	/// Same reveal as S1member3, re-chaining behind S1member3 at 5f; the order of the unfollow and
	/// refollow calls matters because the same Follow target is restored.
	/// </summary>
	private System.Collections.IEnumerator waitS1M6()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S1member6, this.MeetingPoint1, 1f));
		this.S1member6.SetScale(1f);
		this.S1member6.healthBar.visible = true;
		this.S1member6.Unfollow();
		this.S1member6.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S1member6.Follow(this.S1member3.graphTraveler, 5f);
		this.S1member6.attackable.ClearInvul();
		yield break;
	}	
	
	/// <summary>
	/// The flying units are matched at MeetingPoint1 with 3f instead of the 1f used for the ground
	/// units; otherwise the reveal is the same.
	/// </summary>
	private System.Collections.IEnumerator waitS1M7()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S1member7, this.MeetingPoint1, 3f));
		this.S1member7.SetScale(1f);
		this.S1member7.healthBar.visible = true;
		this.S1member7.Unfollow();
		this.S1member7.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S1member7.Follow(this.Leader1.graphTraveler, 5f);
		this.S1member7.attackable.ClearInvul();
		yield break;
	}	
		
	/// <summary>
	/// Reveals the first EagleSmall and re-chains it behind S1member7 at its spawn gap of 2f.
	/// </summary>
	private System.Collections.IEnumerator waitS1M8()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S1member8, this.MeetingPoint1, 3f));
		this.S1member8.SetScale(1f);
		this.S1member8.healthBar.visible = true;
		this.S1member8.Unfollow();
		this.S1member8.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S1member8.Follow(this.S1member7.graphTraveler, 2f);
		this.S1member8.attackable.ClearInvul();
		yield break;
	}	
		
	/// <summary>
	/// Reveals the second EagleSmall and re-chains it behind S1member7 at 4f.
	/// </summary>
	private System.Collections.IEnumerator waitS1M9()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S1member9, this.MeetingPoint1, 3f));
		this.S1member9.SetScale(1f);
		this.S1member9.healthBar.visible = true;
		this.S1member9.Unfollow();
		this.S1member9.SetTargetNode(this.MeetingPoint);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S1member9.Follow(this.S1member7.graphTraveler, 4f);
		this.S1member9.attackable.ClearInvul();
		yield break;
	}		
	
	
	
	
	
	/// <summary>
	/// Mirrors SquadeOne for the Computer side: all six units spawn in one frame after a 2-second
	/// delay, head for MeetingPoint4, and there is no WaitForHeroAppearsWith step.
	/// </summary>
	private System.Collections.IEnumerator SquadeTwo()
	{
		
		yield return new UnityEngine.WaitForSeconds(2f);
		this.Leader2 = this.Spawn(MonsterKind.Druid, Player.Computer, MonsterSpawn1, true, default(int?), true);
		this.Leader2.attackable.SetInvul();
		this.Leader2.attackable.SetMaxHpCinematic(1000f);
		this.Leader2.SetScale(0.85f);
		this.Leader2.attackable.AutoHealSpeed = 500f;
		this.Leader2.healthBar.visible = false;
		this.Leader2.ai.Disable();
		// Same 1000 HP, 500 auto-heal, disabled AI and 2.5 speed as Leader1, held until the leader
		// reaches MeetingPoint4.
		this.Leader2.graphTraveler.SetSpeed(2.5f);

		this.S2member1 = this.Spawn(MonsterKind.ElfArcher, Player.Computer, MonsterSpawn1, false, default(int?), true);
		this.S2member1.attackable.SetInvul();
		this.S2member1.SetScale(0.85f);
		this.S2member1.healthBar.visible = false;
		this.S2member1.Follow(this.Leader2.graphTraveler, 1f);

		this.S2member4 = this.Spawn(MonsterKind.Mastadont, Player.Computer, MonsterSpawn1, false, default(int?), true);
		this.S2member4.attackable.SetInvul();
		this.S2member4.SetScale(0.85f);
		this.S2member4.healthBar.visible = false;
		// Chain: S2member1 follows the leader at 1f, and S2member4 follows S2member1 at 3f.
		this.S2member4.Follow(this.S2member1.graphTraveler, 3f);
		
		// Unlike squad one, the target is set before the eagles spawn, but those units are created
		// in the same frame.
		this.Leader2.SetTargetNode(this.MeetingPoint4);
	
		this.S2member7 = this.Spawn(MonsterKind.Eagle, Player.Computer, MonsterSpawn1, false, default(int?), true);
		this.S2member7.attackable.SetInvul();
		this.S2member7.SetScale(0.85f);
		this.S2member7.healthBar.visible = false;
		this.S2member7.Follow(this.Leader2.graphTraveler, 4f);
		
		this.S2member8 = this.Spawn(MonsterKind.EagleSmall, Player.Computer, MonsterSpawn1, false, default(int?), true);
		this.S2member8.attackable.SetInvul();
		this.S2member8.SetScale(0.85f);
		this.S2member8.healthBar.visible = false;
		// Both EagleSmall units trail S2member7, at 5f and 2f.
		this.S2member8.Follow(this.S2member7.graphTraveler, 5f);
		
		this.S2member9 = this.Spawn(MonsterKind.EagleSmall, Player.Computer, MonsterSpawn1, false, default(int?), true);
		this.S2member9.attackable.SetInvul();
		this.S2member9.SetScale(0.85f);
		this.S2member9.healthBar.visible = false;
		this.S2member9.Follow(this.S2member7.graphTraveler, 2f);
		
		// All six watchers start after every field is assigned, for the same reason as in
		// SquadeOne.
		base.StartCoroutine(this.waitL2());
		base.StartCoroutine(this.waitS2M1());
		base.StartCoroutine(this.waitS2M4());
		base.StartCoroutine(this.waitS2M7());
		base.StartCoroutine(this.waitS2M8());
		base.StartCoroutine(this.waitS2M9());
		
		// Waits for Leader2 at MeetingPoint4 with 1f, then enables its AI and lowers auto-heal to
		// 100.
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.Leader2, this.MeetingPoint4, 1f));
		this.Leader2.ai.Enable();
		this.Leader2.attackable.AutoHealSpeed = 100f;
		yield break;
	}
	
	
/// <summary>
/// Reveals Leader2 at MeetingPoint3 and clears its invulnerability 5 s later, keeping its path to
/// MeetingPoint4.
/// </summary>
private System.Collections.IEnumerator waitL2()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.Leader2, this.MeetingPoint3, 1f));
		this.Leader2.SetScale(1f);
		this.Leader2.healthBar.visible = true;
		yield return new UnityEngine.WaitForSeconds(5f);
		this.Leader2.attackable.ClearInvul();
		yield break;
	}	

	/// <summary>
	/// Unchains S2member1 at MeetingPoint3, sends it to MeetingPoint4, and 5 s later rejoins the
	/// leader at 1f and makes it vulnerable.
	/// </summary>
	private System.Collections.IEnumerator waitS2M1()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S2member1, this.MeetingPoint3, 1f));
		this.S2member1.SetScale(1f);
		this.S2member1.healthBar.visible = true;
		this.S2member1.Unfollow();
		this.S2member1.SetTargetNode(this.MeetingPoint4);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S2member1.Follow(this.Leader2.graphTraveler, 1f);
		this.S2member1.attackable.ClearInvul();
		yield break;
	}
		
	/// <summary>
	/// Same reveal for S2member4, re-chaining behind S2member1 at 3f.
	/// </summary>
	private System.Collections.IEnumerator waitS2M4()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S2member4, this.MeetingPoint3, 1f));
		this.S2member4.SetScale(1f);
		this.S2member4.healthBar.visible = true;
		this.S2member4.Unfollow();
		this.S2member4.SetTargetNode(this.MeetingPoint4);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S2member4.Follow(this.S2member1.graphTraveler, 3f);
		this.S2member4.attackable.ClearInvul();
		yield break;
	}	
	
	/// <summary>
	/// The Eagle is matched at MeetingPoint3 with 3f, then rejoins Leader2 at 4f after 5 s.
	/// </summary>
	private System.Collections.IEnumerator waitS2M7()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S2member7, this.MeetingPoint3, 3f));
		this.S2member7.SetScale(1f);
		this.S2member7.healthBar.visible = true;
		this.S2member7.Unfollow();
		this.S2member7.SetTargetNode(this.MeetingPoint4);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S2member7.Follow(this.Leader2.graphTraveler, 4f);
		this.S2member7.attackable.ClearInvul();
		yield break;
	}	
		
	/// <summary>
	/// Reveals the first EagleSmall and re-chains it behind S2member7 at 5f.
	/// </summary>
	private System.Collections.IEnumerator waitS2M8()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S2member8, this.MeetingPoint3, 3f));
		this.S2member8.SetScale(1f);
		this.S2member8.healthBar.visible = true;
		this.S2member8.Unfollow();
		this.S2member8.SetTargetNode(this.MeetingPoint4);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S2member8.Follow(this.S2member7.graphTraveler, 5f);
		this.S2member8.attackable.ClearInvul();
		yield break;
	}	
		
	/// <summary>
	/// Reveals the second EagleSmall and re-chains it behind S2member7 at 2f.
	/// </summary>
	private System.Collections.IEnumerator waitS2M9()
	{
		yield return base.StartCoroutine(this.WaitForUnitAppearsAt(this.S2member9, this.MeetingPoint3, 3f));
		this.S2member9.SetScale(1f);
		this.S2member9.healthBar.visible = true;
		this.S2member9.Unfollow();
		this.S2member9.SetTargetNode(this.MeetingPoint4);
		yield return new UnityEngine.WaitForSeconds(5f);
		this.S2member9.Follow(this.S2member7.graphTraveler, 2f);
		this.S2member9.attackable.ClearInvul();
		yield break;
	}		

}
