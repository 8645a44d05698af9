// Stand-in for QuickSDK's OrderInfo (the goods and order a payment is asked for).
namespace quicksdk
{
    public class OrderInfo
    {
        public string goodsID;
        public string goodsName;
        public string goodsDesc;
        public string quantifier;
        public string cpOrderID;
        public string extrasParams;
        public int count;
        public double amount;
        public double price;
    }
}
