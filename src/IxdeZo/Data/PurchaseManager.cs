/*
 * Keeps the table of purchasable products and the player's stored purchase total. InitLocalData
 * fills ProductDic from local data and also registers each entry in SDKPayMentManager's
 * AllPurchaseList. InitEventListener routes server data to LoadPurchaseServerData, which updates
 * PurchaseValue.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PurchaseManager : Singleton<PurchaseManager>
    {
        public delegate void PurchaseCallBackHandler();

        public Dictionary<string, PurchaseInfo> ProductDic;

        /// <summary>本月累計儲值金額</summary>
        public ObscuredFloat PurchaseValue { get; private set; }

public PurchaseManager()
        {
            ProductDic = new Dictionary<string, PurchaseInfo>();
        }

		[SingletonData("Init")]
       
public override void InitLocalData()
        {
            //建立商品清單
            MonoSingleton<LocalData>.Instance.PurchaseDiamondList.ForEach(item =>
                {
                    // Keyed by ProductID. Dictionary.Add throws ArgumentException on a repeated
                    // ID, so the list must hold unique IDs and this method must run only once.
                    ProductDic.Add(item.ProductID, new PurchaseInfo(item));
                });
            //加入SDK共用事件
            foreach (var item in ProductDic.Values)
            {
                // This also throws if AllPurchaseList already holds the same product ID.
                Singleton<SDKPayMentManager>.Instance.AllPurchaseList.Add(item.ProductID, item);
            }
        }

		[SingletonData("InitEventListener")]
       
public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.ServerDataEvent += HandleLoginOrRefreshEvent;
        }

        public void HandleLoginOrRefreshEvent(JsonData data)
        {
            LoadPurchaseServerData(data);
        }

        public void SetPurchaseValue(float value)
        {
            PurchaseValue = value;
        }

        /// <summary>
        /// 登入初始化
        /// </summary>
        public void LoadPurchaseServerData(JsonData data)
        {
            // When the key is absent, the previous total is kept. A value that float.Parse cannot
            // read throws FormatException.
            if (data.Contains("purchaseValue"))
            {
                PurchaseValue = float.Parse(data["purchaseValue"].ToString());
            }
        }
    }
}
