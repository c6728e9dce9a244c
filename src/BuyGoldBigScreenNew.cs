public class BuyGoldBigScreenNew : IngamePopup
{
}
