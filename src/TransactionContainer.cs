/*
 * Holds a public queue of transactions; every queued transaction counts as unreported.
 */
using System.Collections.Generic;

public class TransactionContainer
{
	public List<Transaction> transactionQueue = new List<Transaction> ();

	public int GetUnreportedTransactionsCount ()
	{
		return transactionQueue.Count;
	}
}
