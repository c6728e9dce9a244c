using System.Collections.Generic;

/// <summary>
/// Prices of the premium currency (rubies) and the limits of lives and gifts.
/// </summary>
public static class RubySetup
{
	public static int RubiesToGoldRatio = 100;
	public static int RubiesToStarRatio = 10;
	public static int RubiesToLifeRatio = 10;
	public static int MaxLives = 5;
	public static int WealthUpdateTimeout = 30 * 60;
	public static float GiftsInterval = 24 * 60 * 60;

	/// <summary>
	/// Gold amount on offer -> its price in rubies; bigger packs come with a bonus.
	/// </summary>
	public static Dictionary<int, int> goldExchangeRates = new Dictionary<int, int>
	{
		{ 1000, 10 },
		{ 5500, 50 },
		{ 12000, 100 },
		{ 25000, 200 },
	};
}
