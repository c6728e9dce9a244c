using UnityEngine;

/// <summary>
/// A Script that exposes its transform's world position as Position.
/// </summary>
public class LivingCreature : Script
{
    public Vector3 Position
    {
        get { return transform.position; }
    }
}
