/*
 * Starts multiplayer matches. It announces the start and gives the local player its default
 * attack, then starts hero respawn and loss checks: for Network only for the local player, for
 * Skirmish for both the human and the computer. Any other game type gets only the announcement and
 * the default attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class NetworkScenario : NativeScenario
{
    protected override void StartScenario ()
    {
        The.ui.messages.Add(Localization.Localize("GameStarted"), MessageKind.Centred, "", 3f);
        
        The.Players.Local.ResearchDefaultAttack();
        
        switch (Session.GameType) {
            case GameType.Network: {
                StartCoroutine(CheckLose(The.Players.Local));
                StartCoroutine(RespawnHero(The.Players.Local ));
                break;
            }
                
            case GameType.Skirmish: {
                The.Players.Computer.ResearchDefaultAttack();
                StartCoroutine(RespawnHero(The.Players.Human ));
                StartCoroutine(RespawnHero(The.Players.Computer ));
                StartCoroutine(CheckLose(The.Players.Human));
                StartCoroutine(CheckLose(The.Players.Computer));
                break;
            }
        }

        The.gameLogic.gui.UpdateSpellButtons(); //Fixing GUI, to show correct default attacks.

    }
    
    /// <summary>
    /// The loop first waits frame by frame until the player has a Main, so a Main that is not yet
    /// built at the start is not counted as a loss.
    /// </summary>
    IEnumerator CheckLose(PlayerClass player)
    {
        while (player.Main == null) yield return null;
        while (true) {
            // Polled once a second until the Main falls; the loss is told once.
            if (!Building.IsAlive(player.Main)) {
                Lose(player);
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
