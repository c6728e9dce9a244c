using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public bool visible = true;
    internal Attackable attackable;
    internal HPListener hpListener;
}
