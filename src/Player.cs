/// <summary>
/// Player slots whose first values are taken from PlayerControl, so a slot and its control type
/// share the same number.
/// </summary>
public enum Player
{
	None = PlayerControl.None,
	Human = PlayerControl.Human,
    Computer = PlayerControl.Computer,
    Network1 = PlayerControl.Network,
    Network2 = PlayerControl.Network+1,
    /// <summary>
    /// Set to 5 because Network2 is Network + 1 = 4; Neutral, AgainstAll and HumanAlly then get 6,
    /// 7 and 8, and Max is 9.
    /// </summary>
    ComputerAlly = 5,
    Neutral,
    AgainstAll,
    HumanAlly,
    Max
}

/// <summary>
/// None through Network take 0 to 3, the numbers Player reuses.
/// </summary>
public enum PlayerControl
{
    None,
	Human,
    Computer,
    Network,
}
