/*
 * Runs a scripted performance benchmark: a chain of timed checks measures frames per second while
 * the camera looks at different scenery and while waves of units spawn, fight and are removed,
 * then a skirmish between two AI players is measured. Each Check appends a Mark holding its name
 * and fps to the shared marks list. Becnhmark runs SinteticTests and then Skirmish. After both,
 * SendResults builds a device description, and EncodeRequestWWWPost sends every fps value, a score
 * from GetMark and a fail count from GetFails as one query string, optionally showing the reply in
 * a dialog. The game is then ended and time scale set to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class BenchmarkScenario : NativeScenario
{
    delegate void Callback();

    /// <summary>
    /// Filled in run order by Check; GetMark, GetFails and both result strings read it in that same
    /// order.
    /// </summary>
    private List<Mark> marks = new List<Mark>();

    /// <summary>
    /// Camera targets for the scenery checks, followed by the nodes where each side's units spawn.
    /// </summary>
    public Node EmptyPlace;
    public Node Fog;
    public Node Trees;

    public Node HumanSpawn;
    public Node ComputerSpawn;

    public override InitialProgress HumanPlayer { get { return DevSetup.HumanRace; } }
    public override InitialProgress ComputerPlayer { get { return DevSetup.NatureRace; } }

    protected override void StartScenario()
    {
        StartCoroutine(Becnhmark());
    }

    IEnumerator Becnhmark()
    {
        // Each step is awaited, so the skirmish starts only after every synthetic check has
        // finished, and results are sent last.
        yield return StartCoroutine(SinteticTests());
        yield return StartCoroutine(Skirmish());

        SendResults(true);
        The.gameLogic.EndGame();
        Time.timeScale = 0;
    }

    void cpu()
    {
        // Rebuilds the graph once per call; passed to Check("cpu") so it runs once per measured
        // frame.
        for (int i = 0; i < 1; i++)
            The.AllGraph.BuildGraph();
    }

    void LookAt(Node node)
    {
        // The camera is unlocked so it can be retargeted, then locked again on the new target.
        The.ui.UnlockCamera();
        The.ui.CameraFollow(node.transform, 100, 2);
        The.ui.LockCamera();
    }

    void LookAt(Monster m)
    {
        The.ui.UnlockCamera();
        The.ui.CameraFollow(m.transform, 100, 2);
        The.ui.LockCamera();
    }

    IEnumerator Skirmish()
    {
        The.Players.Human.UnlockAll();
        The.Players.Computer.UnlockAll();
        The.Players.Human.ResearchDefaultAttack();
        The.Players.Computer.ResearchDefaultAttack();

        LookAt(HumanSpawn);
        The.Players.Local.Vision.DisableFog();
        // Both sides get skirmish AI starting at tier 4.5, and the human side is switched to
        // computer control, so the match plays without input.
        The.gameLogic.AddSkirmishAI(The.Players.Human, new SkirmishConfig() { InitialTier = 4.5f });
        The.gameLogic.AddSkirmishAI(The.Players.Computer, new SkirmishConfig() { InitialTier = 4.5f });
        The.Players.Human.Control = PlayerControl.Computer;
        StartCoroutine(RespawnHero(The.Players.Human, 0, 1, false));
        StartCoroutine(RespawnHero(The.Players.Computer, 0, 1, false));
        // Three 30-second checks in a row give three separate marks for the same match.
        yield return StartCoroutine(Check("skirmish1", null, 30));
        yield return StartCoroutine(Check("skirmish2", null, 30));
        yield return StartCoroutine(Check("skirmish3", null, 30));
    }

    /// <summary>
    /// Every 0.1 s shows the total number of Monster objects and the number of distinct kinds among
    /// them, such as "12/4".
    /// </summary>
    private IEnumerator DrawUnitCount()
    {
        while (true)
        {
            var monsters = new HashSet<MonsterKind>();
            int totalUnits = 0;
            foreach (Monster m in FindObjectsOfType(typeof(Monster)))
            {
                totalUnits++;
                monsters.Add(m.MonsterKind);
            }
            The.ui.messages.Add(totalUnits + "/" + monsters.Count, MessageKind.SubCentred, "unitCount", 1);
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator SinteticTests()
    {
        LookAt(EmptyPlace);
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(Check("fog"));
        LookAt(Fog);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(Check("fog+tiles"));
        LookAt(Trees);
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(Check("fog+trees"));

        LookAt(Fog);
        // The same three views are measured again with fog off, giving a fog and a no-fog mark for
        // each.
        The.Players.Local.Vision.DisableFog();
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(Check("tiles"));
        LookAt(Trees);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(Check("trees"));
        LookAt(EmptyPlace);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(Check("nothing"));

        // The check is started but not awaited, so it measures for its default 3 s while both
        // waves spawn alongside it.
        StartCoroutine(Check("hidden_ai(10)"));
        StartCoroutine(SpawnWave(MonsterKind.RevoGirl, Player.Human, 0.1f, 5, HumanSpawn));
        StartCoroutine(SpawnWave(MonsterKind.ElfArcher, Player.Computer, 0.1f, 5, ComputerSpawn));
        // Kills the units spawned once the check and the waves are done, so the next wave reuses
        // pooled objects.
        yield return new WaitForSeconds(3f);
        RemoveMobs();
        yield return new WaitForSeconds(10f);

        StartCoroutine(Check("hidden_ai(10)+pool"));
        StartCoroutine(SpawnWave(MonsterKind.RevoGirl, Player.Human, 0.1f, 5, HumanSpawn));
        StartCoroutine(SpawnWave(MonsterKind.ElfArcher, Player.Computer, 0.1f, 5, ComputerSpawn));
        yield return new WaitForSeconds(3f);

        // Runs straight after the previous round without removal, so units from both rounds are
        // alive during this check.
        StartCoroutine(Check("hidden_ai(20)"));
        StartCoroutine(SpawnWave(MonsterKind.RevoGirl, Player.Human, 0.1f, 5, HumanSpawn));
        StartCoroutine(SpawnWave(MonsterKind.ElfArcher, Player.Computer, 0.1f, 5, ComputerSpawn));
        yield return new WaitForSeconds(3f);
        RemoveMobs();


        // Holds the last human unit spawned so the camera can follow it.
        Monster any = null;
        for (int i = 0; i < 3; i++)
        {
            any = Spawn(MonsterKind.RevoGirl, Player.Human, HumanSpawn);
            Spawn(MonsterKind.ElfArcher, Player.Computer, ComputerSpawn);
        }
        LookAt(any);

        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(Check("ai+stack(10)"));

        yield return new WaitForSeconds(3f);
        SpawnHero(Player.Human, HumanSpawn);
        Spawn(MonsterKind.RevoGirl, Player.Human, HumanSpawn);
        Spawn(MonsterKind.Hammer, Player.Human, HumanSpawn);
        Spawn(MonsterKind.Mastadont, Player.Computer, ComputerSpawn);
        Spawn(MonsterKind.ElfArcher, Player.Computer, ComputerSpawn);
        yield return new WaitForSeconds(1f);
        RemoveMobs();

        yield return new WaitForSeconds(2f);
        SpawnHero(Player.Human, HumanSpawn);
        // The check runs 5 s in the background while one group of four units spawns per second.
        StartCoroutine(Check("mob_duel(15)-ai", null, 5));
        for (int i = 0; i < 5; i++)
        {
            Monster m1 = Spawn(MonsterKind.RevoGirl, Player.Human, HumanSpawn);
            Monster m2 = Spawn(MonsterKind.Hammer, Player.Human, HumanSpawn);
            Monster m3 = Spawn(MonsterKind.Mastadont, Player.Computer, ComputerSpawn);
            Monster m4 = Spawn(MonsterKind.ElfArcher, Player.Computer, ComputerSpawn);
            // StopAI is called one frame after spawning rather than in the same frame.
            yield return null;
            m1.ai.StopAI();
            m2.ai.StopAI();
            m3.ai.StopAI();
            m4.ai.StopAI();
            yield return new WaitForSeconds(1);
        }
        RemoveMobs();

        yield return new WaitForSeconds(2f);
        SpawnHero(Player.Human, HumanSpawn);
        // Repeats the previous round exactly, so a second mark is recorded under the same name.
        StartCoroutine(Check("mob_duel(15)-ai", null, 5));
        for (int i = 0; i < 5; i++)
        {
            Monster m1 = Spawn(MonsterKind.RevoGirl, Player.Human, HumanSpawn);
            Monster m2 = Spawn(MonsterKind.Hammer, Player.Human, HumanSpawn);
            Monster m3 = Spawn(MonsterKind.Mastadont, Player.Computer, ComputerSpawn);
            Monster m4 = Spawn(MonsterKind.ElfArcher, Player.Computer, ComputerSpawn);
            yield return null;
            m1.ai.StopAI();
            m2.ai.StopAI();
            m3.ai.StopAI();
            m4.ai.StopAI();
            yield return new WaitForSeconds(1);
        }
        RemoveMobs();

        yield return new WaitForSeconds(2f);
        // Here the hero's AI is disabled and the spawned units keep theirs, unlike the two rounds
        // before.
        SpawnHero(Player.Human, HumanSpawn).ai.Disable();
        StartCoroutine(Check("mob_duel(15)+ai", null, 5));
        for (int i = 0; i < 5; i++)
        {
            Spawn(MonsterKind.RevoGirl, Player.Human, HumanSpawn);
            Spawn(MonsterKind.Hammer, Player.Human, HumanSpawn);
            Spawn(MonsterKind.Mastadont, Player.Computer, ComputerSpawn);
            Spawn(MonsterKind.ElfArcher, Player.Computer, ComputerSpawn);
            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(1f);
        // Ten more pairs arrive, one per second, on top of the units left from the previous round,
        // which is not cleared first.
        StartCoroutine(Check("mob_duel+reinforcements(+20)", null, 10));
        for (int i = 0; i < 10; i++)
        {
            Spawn(MonsterKind.RevoGirl, Player.Human);
            Spawn(MonsterKind.Mastadont, Player.Computer);
            yield return new WaitForSeconds(1);
        }

        RemoveMobs();


        yield return new WaitForSeconds(1f);
        // Check calls cpu before each frame, so this mark measures frame rate under a graph
        // rebuild every frame.
        yield return StartCoroutine(Check("cpu", cpu));
    }

    private static void RemoveMobs()
    {
        // The units are copied into a new list first, so the loop does not walk the live
        // collection while units die; only attackables with a monster are killed.
        foreach (var attackable in new List<Attackable>(The.Cells.GetAllUnits()))
            if (attackable.monster != null)
                attackable.monster.Die(0f);
    }

    private class Mark
    {
        internal string name;
        internal float fps;
    }

    /// <summary>
    /// Counts frames until duration seconds of game time pass, then divides by real elapsed time.
    /// The do-while always runs at least one frame. Example: 180 frames over 3.0 real seconds give
    /// 60 fps.
    /// </summary>
    IEnumerator Check(string name, Callback callback = null, float duration = 3)
    {
        Debug.Log("Running " + name);
        float startTime = Time.time;
        float realStartTime = Time.realtimeSinceStartup;
        int frames = 0;
        do
        {
            if (callback != null)
                callback();
            yield return null;
            frames++;
        } while (Time.time - startTime < duration);
        float deltaTime = Time.realtimeSinceStartup - realStartTime;
        float fps = frames / deltaTime;
        marks.Add(new Mark { name = name, fps = fps });
    }

    void SendResults(bool showDialog)
    {
        string platform = Application.platform.ToString();
        string resolution = string.Format("{0}x{1}", Screen.width, Screen.height);
        string qualityName = QualitySettings.names[QualitySettings.GetQualityLevel()];
        string device = Utils.GetDeviceType(true);
        string estimated = ((int)QualityDetection.GetEstimation()).ToString();
        string description = string.Format("{0} {1}({2}) {3} {4}/{5} Mb {6} ({7})", device, qualityName, estimated, resolution, SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize, SystemInfo.operatingSystem, SystemInfo.deviceName);
        StartCoroutine(EncodeRequestWWWPost(device, platform, description, showDialog));
    }


    IEnumerator EncodeRequestWWWPost(string device, string platform, string description, bool showDialog)
    {
        // Tab-separated fps values with one decimal, in run order; names appear only in
        // debugResult, which is shown in the dialog.
        var result = string.Join("\t", marks.Select(x => x.fps.ToString("F1")).ToArray());
        var debugResult = string.Join("\n", marks.Select(x => string.Format("{0} = {1}", x.name, x.fps.ToString("F1"))).ToArray());
        int mark = GetMark();
        // For example "3//20" when 3 of 20 marks are under 20 fps.
        string fails = GetFails() + "//" + marks.Count;
        // Description, device, platform and result are URL-escaped; mark and fails are appended as
        // they are.
        string request = GlobalSetup.BenchmartPath + "?description=" + WWW.EscapeURL(description) +
            "&device=" + WWW.EscapeURL(device) +
            "&platform=" + WWW.EscapeURL(platform) +
            "&result=" + WWW.EscapeURL(result) +
            "&mark=" + mark +
            "&fails=" + fails;
        Debug.Log(request);
        WWW www = new WWW(request);
        yield return www;
        // An empty reply text is reported as a failed send.
        if (showDialog)
        {
            // A hero is spawned with no node and passed to DialogConfig together with the text.
            Monster hero = SpawnHero(Player.Human, null);
            ShowDialog(new DialogConfig(hero, (string.IsNullOrEmpty(www.text) ? "FAILED to send results!\n" : www.text + "\nFollowing information was sent to server \n") +
                "Mark: " + mark + "\nFails: " + fails +
            "\nDeviceName: " + device + "\nPlatform: " + platform + "\nDescription: " + description + "\n" + debugResult));

        }
    }

    int GetFails()
    {
        int result = 0;
        foreach (Mark m in marks)
            result += m.fps < 20 ? 1 : 0;
        return result;
    }

    /// <summary>
    /// Averages the per-test scores and scales by 1000. Example: marks of 58 and 29 fps score 1 and
    /// 0.5 - 0.033 = 0.467, giving (int)(1000 * 1.467 / 2) = 733.
    /// </summary>
    int GetMark()
    {
        float score = 0;
        foreach (Mark m in marks)
        {
            float testMark = GetTestMark(m.fps);
            score += testMark;
        }
        return (int)(1000 * score / marks.Count);
    }


    /// <summary>
    /// Below 58 fps the score is fps / 58, less (30 - fps) / 30 when under 30; from 58 up it is 1
    /// plus the square root of the relative excess. Examples: 72.5 gives 1 + sqrt(0.25) = 1.5; 15
    /// gives 0.259 - 0.5 = -0.241, so a score can go negative.
    /// </summary>
    static float GetTestMark(float fps)
    {
        const float Better = 58;
        const float Worse = 30;

        float score = 0;
        if (fps < Better)
        {
            score = 1 - (Better - fps) / Better;
            if (fps < Worse)
                score -= (Worse - fps) / Worse;
        }
        else
            score += 1 + Mathf.Sqrt((fps - Better) / Better);
        return score;
    }
}
