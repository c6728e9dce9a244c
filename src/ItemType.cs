/// <summary>
/// Purchasable store items: a premium account and ruby packs whose amount appears in each name.
/// </summary>
public enum ItemType
{
	purchase_rubies,
	premium_account,
	purchase_100_rubies,
	purchase_250_rubies,
	purchase_750_rubies,
	purchase_2000_rubies,
	purchase_30_rubies,
	purchase_55_rubies,
	purchase_120_rubies,
	purchase_260_rubies,
	purchase_700_rubies,
	purchase_1500_rubies
};
