public class ReportTransactionsRequest : Request
{
	public int count;

	public ReportTransactionsRequest (System.Collections.Generic.List<Transaction> transactions) : base (GlobalSetup.LobbyServerAddressPayments, "wealth/report")
	{
		count = transactions.Count;
	}
}
