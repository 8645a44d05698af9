// Stand-in for the U8 SDK's U8PayParams (the order a payment is asked for).
public class U8PayParams
{
    public string productId;
    public string productName;
    public string productDesc;
    public int price;
    public int buyNum;
    public int coinNum;
    public string serverId;
    public string serverName;
    public string roleId;
    public string roleName;
    public int roleLevel;
    public string vip;
    public string orderID;
    public string extension;
}
