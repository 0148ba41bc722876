/// <summary>
/// A product on the recharge screen's goods pages: its channel (payID), the payment service's
/// product fields, and its place in the channel's list (index).
/// </summary>
public class GoodsData
{
    public int img;
    public string payID;
    public string productId;
    public string productName;
    public string productDefaultPrice;
    public string productDefaultCurrency;
    public string productPoint;
    public int index;
}
