/*
 * Forwards game events such as level changes, rewards and purchases from one scene object to
 * partner SDK bridges: IxviVex, QuickSDK, Ewan, LinYou and a TalkingData account. Callers reach it
 * through the static SharedInstance, which looks the object up by name on first use and caches it.
 * Start then marks the object to survive scene loads, so later accesses keep returning the same
 * component. Several calls are gated on Android and on the SDK type chosen in MMSDKBrige, and
 * SetLevel reads the current hero and district, so those must be loaded before it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using FensaVel;
using IxdeZo;
using IxdeZo.Data;
using LitJson;

public class DataAnalysisManager : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by SharedInstance and returned on every later access.
    /// </summary>
    static DataAnalysisManager instance;



    private string APP_ID = "YOUR_TALKINGDATA_APP_ID";
 

      /// <summary>
      /// Needs an active GameObject named exactly "DataAnalysisManager" that carries this component
      /// at first access. GameObject.Find ignores inactive objects, and if nothing is found the
      /// GetComponent call throws a NullReferenceException rather than returning null.
      /// </summary>
      public static DataAnalysisManager SharedInstance

      {

          get

          {
              if (instance == null)
              {
                  instance = GameObject.Find("DataAnalysisManager").GetComponent<DataAnalysisManager>();
              }

              return DataAnalysisManager.instance;

          }

      }
     
    // Use this for initialization
    void Start()
    {

        // Keeps the manager alive across scene loads, so the component cached in instance is not
        // destroyed with the current scene. Unity applies this only to root objects in the
        // hierarchy.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Static handle read by SetLevel on Android. SetLevel checks it for null, so when it is unset
    /// the TalkingData level update is simply skipped.
    /// </summary>
    public static TDGAAccount _Account;
  

    void OnApplicationQuit() {
        
    }

     /// <summary>
     /// On Android with the IxviVex SDK, tells that SDK when the app goes to the background.
     /// </summary>
     void OnApplicationPause(bool pauseStatus)
     {
         // pauseStatus is true when the app moves to the background and false when it returns.
         if (pauseStatus)
         {

             if (Application.platform == RuntimePlatform.Android)
             {

                 // AndroidSdkType selects which partner SDK the build talks to, so Android builds
                 // using any other SDK type get no background notice here.
                 if (MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.IxviVex)
                 {
                     IxviVexBrige.OnEnterBackground();
                 }
            
             }
        
         }
         else
         {
             if (Application.platform == RuntimePlatform.Android)
             {
               

             }
         }
       
     }

     /// <summary>
     /// Passes accountName, level and serverName to IxviVexBrige.OnSaved on every platform, with no
     /// platform or SDK-type check.
     /// </summary>
     public void SetAccount(string accountId, string accountName, int level, string serverName)
     {
         
         IxviVexBrige.OnSaved(accountName, level, serverName);
        
     }
   
     /// <summary>
     /// Pushes the new level to each partner SDK. The TalkingData account, QuickSDK and Ewan calls
     /// run on Android only, while IxviVex and LinYou are called on every platform.
     /// </summary>
     public void SetLevel(int level){
         if (Application.platform == RuntimePlatform.Android)
         {
         
             if (_Account != null)
             {
               
                 _Account.SetLevel(level);
             }
            
             // QuickSDK is given the role object stored in MMSDKBrige.GameRoleInfo rather than the
             // level argument, so the level it reports is whatever that object holds at the time
             // of the call.
             if (MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK)
             {
                 quicksdk.QuickSDK.getInstance().updateRole(MMSDKBrige.Instance.GameRoleInfo);
             }

             // Ewan is sent CurHero.RoleLevel rather than the level argument, along with the hero
             // UUID, role name, and the current district's id as a string and its name. This means
             // User.Me.CurHero and DistrictManager.CurDistrict must be set whenever SetLevel runs
             // on Android.
             EwanBrige.LevelUpRole(User.Me.CurHero.HeroUUID, User.Me.CurHero.RoleName, DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName, User.Me.CurHero.RoleLevel);
			 
         }
         // This call and the LinYou call below sit outside the Android check, so they run on every
         // platform.
         IxviVexBrige.SetLevel(level);

         // LinYou receives the level as a string, e.g. 25 becomes "25", and this line reads
         // CurHero.RoleName, so the current hero is needed on every platform.
         LinYouSDKBrige.UpgradeRole(User.Me.CurHero.RoleName, level.ToString());
     }

    // 玩家每笔充值请求
    public void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        
            if (Application.platform == RuntimePlatform.Android)
            {
 

            }

    }



    // 充值成功
    public void OnChargeSuccess(string orderId)
    {
     
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }


    // 玩家获得虚拟币
    public void OnReward(double virtualCurrencyAmount, string reason)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

        // The IxviVex SDK takes whole units, so the amount is truncated, e.g. 12.9 becomes 12.
        IxviVexBrige.OnReward((int)virtualCurrencyAmount, reason);
    }

    // 玩家购买道具
    public void OnPurchase(string itemName, int priceInVirutalCurrency)
    {

        if (Application.platform == RuntimePlatform.Android)
        {
        }

        // Purchases are always reported to IxviVex as a quantity of 1.
        IxviVexBrige.OnPurchase(itemName, 1, priceInVirutalCurrency);
    }

    // 玩家使用道具
    public void OnUse(string itemName, int itemNum)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }

    // Mission/关卡开始
    public void OnMissionBegin(string missionName)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // Level关卡开始 
    public void OnLevelBegin(int levelID)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // Level关卡通过 
    public void OnLevelCompleted(int levelID)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // Level关卡失败
    public void OnLevelFailed(int levelID)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }

    public void SetCurrentMaxLevel(int levelID)
    {
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("最远关卡", levelID);
    }


    // PVP开始
    public void OnPVPBegin()
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }


    }
    // PVP失败
    public void OnPVPFailed()
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }



    }
    // PVP完成
    public void OnPVPCompleted()
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }



       
    }

    // 副本开始
    public void OnDungeonBegin(string levelID)
    {
       
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 副本通过
    public void OnDungeonCompleted(string levelID)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 副本失败
    public void OnDungeonFailed(string levelID)
    {
       
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 教程开始
    public void OnTutorialBegin(string tutorialTag)
    {
       
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 教程完成
    public void OnTutorialCompleted(string tutorialTag)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 教程失败
    public void OnTutorialFailed(string tutorialTag, string reason)
    {
       
        if (Application.platform == RuntimePlatform.Android)
        {
        }

    }
    // 事件统计
    public void OnEvent(string eventName)
    {
        
        if (Application.platform == RuntimePlatform.Android)
        {

            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add(eventName, 1);
        }



        
    }

}
