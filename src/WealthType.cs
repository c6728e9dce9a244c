/// <summary>
/// Kinds of player wealth: rubies, premium account and lives.
/// </summary>
public enum WealthType
{
    RUBIES,
    PREMIUM_ACCOUNT,
    LIVES,
}
