/*
 * Loads the game level through Session.LoadGameLevel when its collider receives a mouse press.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour
{  
    void OnMouseDown()
    {
        Session.LoadGameLevel();
    }
}
