/// <summary>
/// Plain data for one wealth change: its type, delta, balance and reason, either set together by
/// the four-argument constructor or left at defaults.
/// </summary>
public class Transaction
{
	public WealthType type;
	public int delta;
	public int balance;
	public TransactionType reason;

	public Transaction ()
	{
	}

	public Transaction (WealthType type, int delta, int balance, TransactionType reason)
	{
		this.type = type;
		this.delta = delta;
		this.balance = balance;
		this.reason = reason;
	}
}
