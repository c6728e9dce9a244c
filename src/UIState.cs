/// <summary>
/// Current UI interaction mode, such as waiting for a spell target, building, upgrading or a popup.
/// </summary>
public enum UIState {
	Normal,
	WaitForSpellTarget,
	BuildingMode,
	UpgradeMode,
	ShowSlotsMode,
	ResearchMenu,
	ResearchSpellMenu,
	NGUI,
    Popup,
}
