using UnityEngine;

public class InputManager : MonoBehaviour
{
    void Update()
    {
        if (The.gameLogic == null)
            return;
        The.gameLogic.Cheats();
        if (NetworkLogic.IsNetworkGame())
            The.gameLogic.NetworkCheats();
        if (The.Players == null || The.Players.Local == null || !The.ui.AllowHeroMove)
            return;
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            The.Players.Local.MoveHero(GraphDirection.Left);
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            The.Players.Local.MoveHero(GraphDirection.Right);
    }
}
