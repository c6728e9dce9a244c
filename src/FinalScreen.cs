/*
 * Builds the end-of-game screen. It adds the win screen under the centre panel unless one is
 * already set, places the menu button and stats window off-screen, and plays a two-stage
 * animation. In that animation the logo fades in and shrinks from 12x to normal size, and only
 * after that do the logo, menu button and stats window slide into place. The stats label is filled
 * during the same Start call from the session player's game info, with lines chosen by game type.
 * Clicking the menu button loads the MainMenu scene.
 */
using System.Text;
using System.Linq;
using UnityEngine;

public class FinalScreen : GuiBase
{
    public GameObject winScreenPrefab;
    /// <summary>
    /// Start creates this only while it is still null, so an instance assigned before Start runs is
    /// reused instead of a second copy being added.
    /// </summary>
    internal Transform winScreen;

    void Start()
    {
        ManualStart();

        if (winScreen == null) winScreen  = NGUITools.AddChild(PanelCenter, winScreenPrefab).transform;

        winScreen.localPosition = new Vector3(0, 0, 0);
        winScreen.localRotation = Quaternion.Euler(0, 0, 0);


        // The menu button starts one screen width to the left and the stats window one screen
        // height down, so each of their later tweens moves along a single axis.
        winScreen.FindChild("MainMenu").localPosition = new Vector3(-screenWidth, -290, 30);
        winScreen.FindChild("StatsWindow").localPosition = new Vector3(0, -screenHeight, 0);
        winScreen.FindChild("Logo").localPosition = new Vector3(0, 0, 0);
        // The logo starts at 12x scale. The first tween shrinks it to 1x over logo1st (0.5)
        // seconds while its text fades from alpha 0 to 1 over the same time.
        winScreen.FindChild("Logo").localScale = new Vector3(12, 12, 12);

        var logo1st = 0.5f;
        var logo2nd = 1;
        TweenAlpha.Begin(winScreen.FindChild("Logo").FindChild("Text").gameObject, logo1st, 1).from = 0;
        var logoTween = TweenScale.Begin(winScreen.FindChild("Logo").gameObject, logo1st, new Vector3(1, 1, 1));

        logoTween.method = UITweener.Method.EaseIn;

        // Attaching the second stage to onFinished makes the slides wait until the logo has
        // finished shrinking. All three run for logo2nd (1) second with EaseInOut.
        logoTween.onFinished = (tween) => {
            var mainMenuTween = TweenPosition.Begin(winScreen.FindChild("MainMenu").gameObject, logo2nd, new Vector3(0, -290, 30));
            mainMenuTween.method = UITweener.Method.EaseInOut;
            // tween is logoTween, so this moves the logo itself up to y=212, above the stats
            // window, which rises to y=-25.
            var logoTween2nd = TweenPosition.Begin(tween.gameObject, logo2nd, new Vector3(0, 212, 0));
            logoTween2nd.method = UITweener.Method.EaseInOut;
            var statsWindowTween = TweenPosition.Begin(winScreen.FindChild("StatsWindow").gameObject, logo2nd, new Vector3(0, -25, 0));
            statsWindowTween.method = UITweener.Method.EaseInOut;

        };
        // The text is set now, so the stats are already in place while the window is still below
        // the screen.
        var stats = winScreen.FindChild("StatsWindow").FindChild("Label").GetComponent<UILabel>();
        stats.text = "The end...";


        // The level's stats follow "The end..." and the unlock notice whenever game info exists.
        if (Session.CurrentCampaign.IsEndlessEnabled()) {
            stats.text += "\nEndless mode unlocked!";
        }
        var strBuild = new StringBuilder();
        var ainfo = Session.sessionPlayer.gameInfo;
        if (ainfo != null) {
            // The time is split into whole minutes and leftover seconds: 125 becomes 2 and 5. The
            // line is skipped when the time is not positive.
            if (ainfo.LevelTime > 0) {
                var levelTime = ainfo.LevelTime;
                Utils.AppendFormatLine(strBuild, "LevelTime", (int) (levelTime / 60),
                    (int) (levelTime % 60));
            }
            // Wood and crystals share one line when any crystal total is non-zero, and always in
            // Network and AfterNetwork games; otherwise only wood is listed.
            if (ainfo.TotalResourcesGenerated[ResourceType.Crystal] != 0 || Session.GameType==GameType.Network || Session.GameType==GameType.AfterNetwork) {
                Utils.AppendFormatLine(strBuild, "CollectedWoodCrystals",
                    ainfo.TotalResourcesGenerated[ResourceType.Wood],
                    ainfo.TotalResourcesGenerated[ResourceType.Crystal]);
            }
            else {
                Utils.AppendFormatLine(strBuild, "CollectedWood", ainfo.TotalResourcesGenerated[ResourceType.Wood]);
            }


            if (Session.GameType == GameType.Network || Session.GameType == GameType.AfterNetwork) {
                // In these two game types the local player's Enemy and that enemy's gameInfo must
                // be set, or this line throws.
                Utils.AppendFormatLine(strBuild, "EnemyCollectedWoodCrystals",
                    The.Players.Local.Enemy.gameInfo.TotalResourcesGenerated[ResourceType.Wood],
                    The.Players.Local.Enemy.gameInfo.TotalResourcesGenerated[ResourceType.Crystal]);
            }
            if (Session.GameType == GameType.Campaign) {
                // The gold breakdown is added only for campaign games.
                Utils.AppendFormatLine(strBuild, "MissionBonusRewardGold", ainfo.lastWinGoldOnce);
                Utils.AppendFormatLine(strBuild, "MissionRewardGold", ainfo.lastWinGoldEveryWin);
                Utils.AppendFormatLine(strBuild, "EarnedGold", ainfo.CollectedGold);
                Utils.AppendFormatLine(strBuild, "SpentGold", ainfo.SpentGold);
                Utils.AppendFormatLine(strBuild, "TotalGold", ainfo.TotalGold);
            }
            if (Session.GameType == GameType.Network || Session.GameType == GameType.AfterNetwork) {
                Utils.AppendFormatLine(strBuild, "HeroStat", ainfo.heroLost, ainfo.heroKilled);
            }

            // These lines are added in every game type. The argument order differs: killed, built,
            // lost for units, but built, lost, killed for buildings. Each order must match the
            // format string under its key.
            Utils.AppendFormatLine(strBuild, "UnitsStat", ainfo.TotalKilled(), ainfo.TotalBuilt(), ainfo.TotalLost());
            Utils.AppendFormatLine(strBuild, "BuildingsStat", ainfo.TotalBuildingsBuilt(), ainfo.TotalBuildingsLost(),
                ainfo.TotalBuildingsKilled());
            // Adds one line per broken artifact; an empty list adds nothing.
            foreach (var artifact in ainfo.BrokenArtifacts) {
                Utils.AppendFormatLine(strBuild, "BrokenArtifact", artifact.ArtifactKind);    
            }
            // Without game info the label keeps only the heading and any unlock notice.
            stats.text += "\n" + strBuild;
        }

        // Assigning onClick replaces any handler the button already had.
        UIEventListener.Get(winScreen.FindChild("MainMenu").gameObject).onClick = go => { Application.LoadLevel("MainMenu"); };
    }
}
