/// <summary>
/// The transactions themselves go in the form field "items" (WWWRequestEncoder.EncodeRequestWWWPostArray).
/// </summary>
public class ReportTransactionsRequest : Request
{
	public ReportTransactionsRequest (System.Collections.Generic.List<Transaction> transactions) : base (GlobalSetup.LobbyServerAddressPayments, "wealth/report")
	{
	}
}
