/// <summary>
/// State shown by an unlock button, from locked by requirements to max level or unaffordable.
/// </summary>
public enum UnlockButtonState {
	None,
	LockedReqsAll,
	LockedReqs,
	Unlock,
	Upgrade,
	MaxLevel,
	UpgradeNoMoney,
	UnlockNoMoney,
}
