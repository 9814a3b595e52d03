/// <summary>The result of a purchase: whether it went through, and the VIP points it gave.</summary>
public class PurchaseCallBack
{
    public bool success;
    public int vipPoint;
}
