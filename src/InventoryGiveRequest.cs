/*
 * Request to inventory/give for one item, with an expiry date that may be null.
 */
using System;

public class InventoryGiveRequest : Request
{
	public string item;
	public DateTime? expireDate;

	public InventoryGiveRequest (string item, DateTime? expireDate) : base ("inventory/give")
	{
		this.item = item;
		this.expireDate = expireDate;
	}
}
