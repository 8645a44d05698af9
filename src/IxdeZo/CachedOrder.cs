/*
 * Keeps a purchase order that still needs server verification and can query its state again. The
 * three-argument constructor builds a MiOrder in memory only. The five-argument constructor builds
 * an IOSOrder with product and receipt and immediately writes it to PlayerPrefs as JSON under a
 * key built from the current hero. Send picks the server event and payload fields by CurOrderType.
 * No constructor sets GooglePlayOrder, so that case arises only if CurOrderType is assigned
 * afterwards.
 */
namespace IxdeZo
{
    using LitJson;
    using UnityEngine;
    using XLua;

    //缓存未完成需验证的订单
    public class CachedOrder
    {
        public enum OrderType
        {
            MiOrder,
            IOSOrder,
            GooglePlayOrder,
        }

        public OrderType CurOrderType;
        public string UserId;
        public string CpOrderId;
        public string HeroUUId;
        public string ProductId;
        public string Receipt;

        /// <summary>
        /// ProductId and Receipt stay null and nothing is persisted, so Send for this order carries
        /// only the user, order and hero ids.
        /// </summary>
        public CachedOrder(string userId, string orderId, string uuid)
        {
            UserId = userId;
            CpOrderId = orderId;
            HeroUUId = uuid;
            CurOrderType = OrderType.MiOrder;
        }

        public CachedOrder(string userId, string orderId, string uuid, string productId, string receipt)
        {
            UserId = userId;
            CpOrderId = orderId;
            HeroUUId = uuid;
            ProductId = productId;
            Receipt = receipt;
            CurOrderType = OrderType.IOSOrder;
            // Persisting here means User.Me.CurHero must already be set when an iOS order is
            // constructed.
            CacheToLocalData();
        }

        /// <summary>
        /// Serializes the whole object to JSON and stores it under one key per hero, so a later
        /// call for the same hero overwrites the earlier order. The key uses the current hero's
        /// UUID, not the HeroUUId field. PlayerPrefs.Save is not called here.
        /// </summary>
        public void CacheToLocalData()
        {
            string str = JsonHelper.Serialize(this);
            PlayerPrefs.SetString(User.Me.CurHero.HeroUUID + "_CachedOrder", str);
        }

        /// <summary>
        /// Each case waits for the same event name it sends. The iOS and Google Play cases differ
        /// only in that name, and the Mi case omits productID and receipt_data. An enum value not
        /// listed sends nothing.
        /// </summary>
        public void Send()
        {
            var data = new JsonData();
            switch (CurOrderType)
            {
                case OrderType.MiOrder:
                    data["userID"] = UserId;
                    data["cpOrderId"] = CpOrderId;
                    data["heroUUID"] = HeroUUId;
                    MonoSingleton<ServerManager>.Instance.Send("queryOrder", data, "queryOrder");
                    break;

                case OrderType.IOSOrder:
                    data["userID"] = UserId;
                    data["cpOrderId"] = CpOrderId;
                    data["heroUUID"] = HeroUUId;
                    data["productID"] = ProductId;
                    data["receipt_data"] = Receipt;
                    MonoSingleton<ServerManager>.Instance.Send("queryIOSOrder", data, "queryIOSOrder");
                    break;

                case OrderType.GooglePlayOrder:
                    data["userID"] = UserId;
                    data["cpOrderId"] = CpOrderId;
                    data["heroUUID"] = HeroUUId;
                    data["productID"] = ProductId;
                    data["receipt_data"] = Receipt;
                    MonoSingleton<ServerManager>.Instance.Send("queryGooglePlayOrder", data, "queryGooglePlayOrder");
                    break;
            }
        }
    }
}
