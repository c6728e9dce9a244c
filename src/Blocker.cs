/*
 * Graph object that stops walkers heading in blockDirection; its owner, walkers outside
 * includeCategory and, unless blockFriendlies is set, the owner's own units pass. With no
 * Attackable on the object every walker counts as friendly.
 */
using UnityEngine;

public class Blocker : MonoBehaviour, IGraphObject
{
    public GraphDirection offsetDirection;
    public UnitCategory includeCategory;
    public GraphDirection blockDirection;
    public bool blockFriendlies;
    public float offsetDistance;
    internal Attackable owner;

    public GraphPosition GraphPosition { get; set; }

    void Awake()
    {
        owner = GetComponent<Attackable>();
    }

    public WalkResult OnWalked(GraphTraveler walker)
    {
        if (walker == null || walker.monster == null || walker.monster.attackable == null)
            return WalkResult.None;
        var walkerAttackable = walker.monster.attackable;
        if (walkerAttackable == owner)
            return WalkResult.None;
        // Categories act as bit flags: None blocks every category, otherwise a walker needs a
        // shared bit.
        if (includeCategory != UnitCategory.None && (walkerAttackable.Category & includeCategory) == 0)
            return WalkResult.None;
        bool friendly = owner == null || owner.player == walkerAttackable.player;
        if (friendly && !blockFriendlies)
            return WalkResult.None;
        return walker.monster.direction == blockDirection ? WalkResult.Blocked : WalkResult.None;
    }
}
