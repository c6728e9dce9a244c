/// <summary>
/// Receives a completed purchase with the item type, the new balance and the amount added.
/// </summary>
public interface IPurchaseCallback
{
	void PurchaseMade(ItemType type, int balance, int amountAdded);
}
