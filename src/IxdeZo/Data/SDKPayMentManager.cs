/*
 * Carries a purchase from request to reward. StartPurchase builds an order ID, saves it with the
 * product ID in fields and PlayerPrefsX, and hands the order to the SDK bridge. GetMsgFromSDK
 * reads the SDK's JSON reply and, when the reply has no isSuccess key, sends a "buy" request to
 * the server. The server's "buy" reply returns through OnServerMessage to HandleCardPurchase,
 * which builds a diamond mail and receives it. EventHandler then logs the charge for mail events
 * and clears the saved order, and HandleMailDealMails receives leftover purchase mails when a
 * saved order remains.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;

namespace IxdeZo.Data
{
	/// <summary>
/// SDK 付費協助操作
/// </summary>

[XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class SDKPayMentManager : Singleton<SDKPayMentManager>
    {
        /// <summary>
        /// 购买功能开关
        /// </summary>
        public bool IsPurchaseOpen = true;
        /// <summary>
        /// Order ID of the purchase in progress. SumUpData and the recharge log read it, and it is
        /// cleared once a purchase mail is handled. It is persisted so that a restart can find an
        /// unfinished order.
        /// </summary>
        string currentOrderId;
        string currentProductId;
        /// <summary>
        /// Products the SDK flow can sell, keyed by product ID and filled by
        /// PurchaseManager.InitLocalData.
        /// </summary>
        public Dictionary<string, PurchaseBaseInfo> AllPurchaseList;

public SDKPayMentManager()
        {
            AllPurchaseList = new Dictionary<string, PurchaseBaseInfo>();
        }

        /// <summary>
        /// 是否有购买
        /// </summary>
        public bool HavePurchase
        {
            get
            {
                // True once the stored total is above zero. It reads PurchaseManager's
                // PurchaseValue on each call, so it follows the latest server value.
                return PurchaseManager.Instance.PurchaseValue > 0;
            }
        }

        //已充值金额
        public float AccountTotalMoney
        {
            get
            {
                return PurchaseManager.Instance.PurchaseValue;
            }
        }

		[SingletonData("InitEventListener")]
       
public override void InitEventListener()
        {
            // Server "buy" replies reach HandleCardPurchase through OnServerMessage. EventHandler
            // receives "Data" messages, including the mail events below.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Register("Data");
        }

public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

public void Obsolete()
        {
        }

        /// <summary>
        /// Events the handler.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="hash">Hash.</param>
        /// 
public void EventHandler(string key, Hashtable hash)
        {
            // Each purchase mail name maps to a diamond count. The two fixed names mark a card as
            // bought and grant 150 or 500 diamonds. Any other name has the pack text removed and
            // the rest parsed and halved: a leftover "61" gives 30 diamonds through integer
            // division, reported below as 60. A leftover that is not a number makes int.Parse
            // throw.
            if (key == "ReceivePurchaseMail")
            {
                var diamond = 0;
                var mailName = hash["newValue"].ToString();
                if (mailName == "月卡禮包")
                {
                    Singleton<MonthCardManager>.Instance.MonthCardPurchaseInfo.PurchaseSuccess();
                    diamond = 150;//月卡獎勵150鑽石
                }
                else if (mailName == "至尊卡禮包")
                {
                    Singleton<MonthCardManager>.Instance.UltraCardPurchaseInfo.PurchaseSuccess();
                    diamond = 500;//至尊卡獎勵500鑽石
                }
                else
                {
                    var date = mailName.Replace("鑽石禮包", string.Empty);
                    diamond = int.Parse(date) / 2;
                    MessageManager.Instance.CastEvent("Data", null, diamond, "purchaseDiamond");
                }
                // This must run before the fields are cleared, because SumUpData and the log below
                // both read currentOrderId.
                SumUpData();
                var cnyAmount = diamond * 2;

                BrateZoSDKBrige.OnPurchase(cnyAmount.ToString());
                IxviVexDataLog.LogRecharge(
                    string.Empty,
                    0,
                    (int)diamond,
                    (int)diamond * 2,
                    System.DateTime.Now,
                    string.Empty,
                    currentOrderId,
                    string.Empty);//纪录并切换订单号

                // Clearing the fields and saving the empty values makes HandleMailDealMails return
                // early on its next call, so the finished order is not treated as pending.
                currentOrderId = string.Empty;
                currentProductId = string.Empty;
                SaveTempPurchaseData(currentOrderId, currentProductId);

            }
            // Compensation mails mirror the purchase branch but log nothing and keep the saved
            // order. Card compensations leave diamond at 0, yet the event below is still raised
            // with that 0.
            if (key == "ReceiveCompensateMail")
            {
                var diamond = 0;
                var mailName = hash["newValue"].ToString();
                if (mailName == "月卡補償")
                {
                    Singleton<MonthCardManager>.Instance.MonthCardPurchaseInfo.PurchaseSuccess();
                }
                else if (mailName == "至尊卡補償")
                {
                    Singleton<MonthCardManager>.Instance.UltraCardPurchaseInfo.PurchaseSuccess();
                }
                else
                {
                    var date = mailName.Replace("鑽石補償", string.Empty);
                    diamond = int.Parse(date) / 2;
                }
                SumUpData();
                MessageManager.Instance.CastEvent("Data", null, diamond, "purchaseDiamond");
            }

        }

        /// <summary>
        /// Starts the purchase.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        ///      
public void StartPurchase(PurchaseBaseInfo purchase)
        {
            currentOrderId = string.Empty;
            SDKPaymentInfo payment = new SDKPaymentInfo();
            string orderId = string.Empty;
            // The order ID is the server time as yyyyMMddHHmmss, then the hero UUID, then the
            // product ID text after its last dot, then the purchase count padded to four digits.
            // For ProductID "a.b.pack6" and PurchaseTimes 7, the tail is "pack60007". With no dot,
            // LastIndexOf gives -1 and the whole product ID is used.
            orderId += MonoSingleton<ServerManager>.Instance.CurrentServerTime.ToString("yyyyMMddHHmmss");
            orderId += User.Me.CurHero.HeroUUID;
            orderId += purchase.ProductID.Substring(
                purchase.ProductID.LastIndexOf(".") + 1,
                purchase.ProductID.Length - 1 - purchase.ProductID.LastIndexOf("."));
            orderId += purchase.PurchaseTimes.ToString("0000");
            payment.ProductID = purchase.ProductID;
            payment.OrderID = orderId;
            payment.ProductName = purchase.ProductName;
            payment.ProductDescribe = purchase.ProductDescribe;
            payment.Price = (int)purchase.Price;
            currentOrderId = orderId;
            currentProductId = purchase.ProductID;
            // The order is saved before the SDK call, so HandleMailDealMails can later find a
            // purchase that was interrupted.
            SaveTempPurchaseData(currentOrderId, currentProductId);

            DataAnalysisManager.SharedInstance.OnChargeRequest(orderId, purchase.ProductID, (int)purchase.Price, "CNY", (int)purchase.RewardDiamond, "AndroidSDK");
            SendMsgToSDK(payment);

        }

        /// <summary>
        /// 付款通知
        /// </summary>
        /// <param name="payment"></param>
        /// 
public void SendMsgToSDK(SDKPaymentInfo payment)
        {
            MonoSingleton<MMSDKBrige>.Instance.Purchase(payment.ProductID, payment.OrderID, payment.ProductName, payment.ProductDescribe, payment.Price);

            IxviVexBrige.OnEnterChargePage(payment.ProductName);
        }

        /// <summary>
        /// 取得付款通知返回
        /// </summary>
        /// <param name="json"></param>
        /// 
public void GetMsgFromSDK(string json)
        {
            var jsonData = JsonMapper.ToObject(json);
            var data = jsonData as IDictionary;
            // A reply carrying isSuccess shows the des text only when the value is false and does
            // nothing when it is true. Only a reply without that key goes on to the server.
            if (data.Contains("isSuccess"))
            {
                var isSuccess = bool.Parse(data["isSuccess"].ToString());
                if (!isSuccess)
                {
                    MessageHelper.ShowShortMessage(data["des"].ToString());
                }
            }
            else
            {
                GoPurchaseCallBack(data["ProductID"].ToString());
            }
        }

        /// <summary>
        /// 返回Server
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// 
public void GoPurchaseCallBack(string productId)
        {
            var data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["ProductId"] = productId;

            MonoSingleton<ServerManager>.Instance.Send("buy", data, "buy");

        }

        /// <summary>
        /// 月卡返回
        /// </summary>
        /// <param name="data">Data.</param>
        /// 
public void HandleCardPurchase(JsonData data)
        {
            // Expects the keys productId, purchaseValue, mailId, diamond, localOrderId, sdkOrderId
            // and amount. The int and float parses throw on text they cannot read.
            string productId = data["productId"].ToString();
            Singleton<MonthCardManager>.Instance.HandleLoginOrRefreshEvent(data);
            // Sets PurchaseValue from purchaseValue when the key is present. SetPurchaseValue
            // below writes the same parsed value again.
            Singleton<PurchaseManager>.Instance.LoadPurchaseServerData(data);
            float value = float.Parse(data["purchaseValue"].ToString());

            int mailId = int.Parse(data["mailId"].ToString());
            int diamond = int.Parse(data["diamond"].ToString());

            string localOrderId = data["localOrderId"].ToString();
            string sdkOrderId = data["sdkOrderId"].ToString();
            string amount = data["amount"].ToString();
            var rewardInMailList = new List<CommonRewardData>();
            // The mail carries one Diamond reward of the server's diamond count and is tagged
            // Purchase, the tag HandleMailDealMails searches for.
            rewardInMailList.Add(new CommonRewardData(CommonRewardType.Diamond, diamond));
            MailData mail = new MailData();
            mail.MailID = mailId.ToString();
            mail.RewardInMailList = rewardInMailList;
            mail.mailTag = MailTag.Purchase;

            currentProductId = productId;
            Singleton<MailBoxManager>.Instance.TryReceiveAMail(mail);//領取後獎勵會發送到mail上
            Singleton<PurchaseManager>.Instance.SetPurchaseValue(value);
            BrateZoSDKBrige.OnPurchase(amount);
        }

        /// <summary>
        /// 纪录数据
        /// </summary>
public void SumUpData()
        {
            DataAnalysisManager.SharedInstance.OnChargeSuccess(currentOrderId);
        }

        /// <summary>
        /// 交易中斷時仍除錯再次領取
        /// </summary>
        /// 
public void HandleMailDealMails()
        {
            LoadTempPurchaseData();
            // Both persisted values must be present. An empty pair means the last order was
            // cleared normally, so no mail is touched.
            if (string.IsNullOrEmpty(currentOrderId) || string.IsNullOrEmpty(currentProductId))
            {
                return;
            }
            // Receives every unreceived mail tagged Purchase, not only the one matching the saved
            // order.
            var tempMailList = Singleton<MailBoxManager>.Instance.CurrentMailDataList.FindAll(t => t.mailTag == MailTag.Purchase && !t.IsReceived);
            for (int i = 0; i < tempMailList.Count; i++)
            {
                Singleton<MailBoxManager>.Instance.TryReceiveAMail(tempMailList[i]);
            }
        }

        /// <summary>
        /// 儲存這次的儲值restful order id與productID，在下次登入時判斷是否有未處理的項目
        /// </summary>
        /// <param name="tempOrderId"></param>
        /// <param name="tempProductId"></param>
        /// 
public void SaveTempPurchaseData(string tempOrderId, string tempProductId)
        {
            // Writes the currentOrderId and currentProductId fields rather than the arguments,
            // under keys prefixed with the hero's BaseKey, so callers set the fields first.
            PlayerPrefsX.SetString(User.Me.CurHero.BaseKey + "_CurrentOrderId", currentOrderId);
            PlayerPrefsX.SetString(User.Me.CurHero.BaseKey + "_CurrentProductId", currentProductId);
        }

        /// <summary>
        /// 讀取這次的儲值RestFulOrderID和ProductID
        /// </summary>
        /// 
public void LoadTempPurchaseData()
        {
            // Missing keys read as empty strings, which HandleMailDealMails treats as no pending
            // order.
            currentOrderId = PlayerPrefsX.GetString(User.Me.CurHero.BaseKey + "_CurrentOrderId", string.Empty);
            currentProductId = PlayerPrefsX.GetString(User.Me.CurHero.BaseKey + "_CurrentProductId", string.Empty);
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "buy")
            {
                HandleCardPurchase(data);
            }
        }
    }

    /// <summary>
    /// Payment request handed to the SDK bridge. Price holds the product price truncated to an int.
    /// </summary>
    public class SDKPaymentInfo
    {
        public string OrderID;
        public string ProductID;
        public string ProductName;
        public string ProductDescribe;
        public int Price;
    }
}
