using UnityEngine;

/// <summary>
/// The level's keys: cheats, and the local hero walking while an arrow (or A, D) is held; it stops when the key is let go.
/// </summary>
public class InputManager : MonoBehaviour
{
    bool heroMoving;

    void Update()
    {
        if (The.gameLogic == null)
            return;
        The.gameLogic.Cheats();
        if (NetworkLogic.IsNetworkGame())
            The.gameLogic.NetworkCheats();
        if (The.Players == null || The.Players.Local == null || !The.ui.AllowHeroMove)
            return;
        bool left = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A);
        bool right = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D);
        if (left)
            The.Players.Local.MoveHero(GraphDirection.Left);
        else if (right)
            The.Players.Local.MoveHero(GraphDirection.Right);
        else if (heroMoving && Monster.IsAlive(The.Players.Local.Hero))
            The.Players.Local.Hero.StopMove();
        heroMoving = left || right;
    }
}
