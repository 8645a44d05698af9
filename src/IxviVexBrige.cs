/*
 * Forwards game lifecycle, account, payment and analytics events to Java methods of the current
 * Unity Android activity, each Java method having the same name as the C# method that calls it.
 * Most public methods log a trace, then pack their arguments in order into an ArrayList and hand
 * it as an object array to innerCall. innerCall makes the JNI call only on Android with the
 * IxviVex SDK type selected. Arguments are passed by position, so their order and types must match
 * the Java method signatures.
 */
using UnityEngine;
using System.Collections;

public class IxviVexBrige
{
    private static void innerCall(string strFunction, object[] inParams)
    {
        // Every public method funnels through here, so on other platforms, or when the Android SDK
        // type is not IxviVex, all calls are silent no-ops.
        if ((Application.platform == RuntimePlatform.Android) && (MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.IxviVex))
        {
            // UnityPlayer's static currentActivity field gives the running activity; a new class
            // handle is made on every call rather than cached.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Both using blocks release the Java references when the call returns, even if
                // Call throws.
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Call invokes a void Java method by name, matched against the runtime types
                    // of inParams; boxed int, float and double arrive as Java int, float and
                    // double, so a name or signature mismatch fails only at run time.
                    jo.Call(strFunction, inParams);
                }
            }
        }
    }

	public static void Login()
	{
		// Traces are written with LogError, so they appear at error severity in the log.
		Debug.LogError("Start to Login");
		
		// An empty list yields an empty object array, so the Java method is looked up with no
		// parameters.
		ArrayList list = new ArrayList();
		
		innerCall("Login", list.ToArray());
	}

    public static void Pay(string strParams)
    {
        Debug.LogError("Start to Pay");

        ArrayList list = new ArrayList();

        list.Add(strParams);  
        
        innerCall("Pay", list.ToArray());
    }

    /// <summary>
    /// 游戏载入结束时(用户看到游戏内部开始界面时)调用
    /// </summary>
	public static void OnLoadFinish(long duration)
	{
		Debug.LogError("On LoadFinish");
		
		ArrayList list = new ArrayList();
		
		innerCall("OnLoadFinish", list.ToArray());	
	}

    /// <summary>
    /// 进入创建角色界面时调 
    /// </summary>
	public static void OnEnterRegister()
	{
		Debug.LogError("On OnEnterRegister");
		
		ArrayList list = new ArrayList();
		
		innerCall("OnEnterRegister", list.ToArray());		
	}

    /// <summary>
    /// 进入登陆界面时调用
    /// </summary>
	public static void OnEnterLogin()
	{
		Debug.LogError("On OnEnterLogin");
		
		ArrayList list = new ArrayList();
		
		innerCall("OnEnterLogin", list.ToArray());		
	}

    /// <summary>
    /// 创建新角色或升级
    /// </summary>
    public static void OnSaved(string userName, int level, string gameServer)
    {
        Debug.LogError("On Saved");
        // These fixed values are sent in place of caller data; roleBattle is added third and
        // curSex fourth, so the Java side must expect that order.
        int curSex = 18;
        int roleBattle = 1;
        
        ArrayList list = new ArrayList();

        list.Add(userName);
        list.Add(level);
        list.Add(roleBattle); 
        list.Add(curSex);
        list.Add(gameServer);

        innerCall("OnSaved", list.ToArray());
    }

    /// <summary>
    /// 等级提升调时用 
    /// </summary>
    public static void SetLevel(int level)
    {
        Debug.LogError("On SetLevel");

        ArrayList list = new ArrayList();

        list.Add(level);

        innerCall("SetLevel", list.ToArray());
    }

    /// <summary>
    /// 每次开始游戏时调用
    /// </summary>
    public static void OnBeginPlay()
    {
        Debug.LogError("On BeginPlay");

        ArrayList list = new ArrayList();

        innerCall("OnBeginPlay", list.ToArray());   
    }

    /// <summary>
    /// 每次结束游戏时调用
    /// </summary>
    public static void OnEndPlay()
    {
        Debug.LogError("On EndPlay");

        ArrayList list = new ArrayList();

        innerCall("OnEndPlay", list.ToArray());
    }

    /// <summary>
    /// 游戏进程切换至后台时调用
    /// </summary>
    public static void OnEnterBackground()
    {
        Debug.LogError("On OnEnterBackground");

        ArrayList list = new ArrayList();

        innerCall("OnEnterBackground", list.ToArray());
    }

    /// <summary>
    /// 选择角色时调用 
    /// </summary>
    public static void OnSelectRole(string roleName)
    {
        Debug.LogError("On SelectRole");

        ArrayList list = new ArrayList();

        list.Add(roleName);

        innerCall("OnSelectRole", list.ToArray());
    }

    /// <summary>
    /// 进入充值界面时调用
    /// </summary>
    public static void OnEnterChargePage(string eventSource)
    {
        Debug.LogError("On OnEnterChangePage");

        ArrayList list = new ArrayList();
        
        list.Add(eventSource);

        innerCall("OnEnterChargePage", list.ToArray());
    }

    public static void OnChargeCallBack(string orderId, string iapId, int currencyAmount, string currencyType, float vcAmount, string paymentType, int state)
    {
        // Sends seven values in this order, with currencyAmount and state as int and vcAmount as
        // float, and writes no trace, unlike most methods here.
        ArrayList list = new ArrayList();

        list.Add(orderId);
        list.Add(iapId);
        list.Add(currencyAmount);
        list.Add(currencyType);
        list.Add(vcAmount);
        list.Add(paymentType);
        list.Add(state);

        innerCall("OnChargeCallBack", list.ToArray());
    }

	/// <summary>
	/// 消耗类型的虚拟币购买道具时调用 
	/// </summary>
	public static void OnPurchase(string item,int number,double price)
	{
		Debug.LogError("On Purchase");
		

		ArrayList list = new ArrayList();

		list.Add(item);
		list.Add(number);
		// price is boxed as a double, so the Java OnPurchase must take a double as its third
		// parameter.
		list.Add(price);
		
		innerCall("OnPurchase", list.ToArray());		
	}

    /// <summary>
    /// 消耗道具时调用 
    /// </summary>
    public static void OnUse(string item, int number, double price)
    {
        ArrayList list = new ArrayList();

        list.Add(item);
        list.Add(number);
        list.Add(price);

        innerCall("OnUse", list.ToArray());
    }

    /// <summary>
    /// 进入任务时调用 
    /// </summary>
    public static void OnMissionCallBack(string missionId, int state)
    {
        Debug.LogError("On OnMissionCallBack");
        
        ArrayList list = new ArrayList();

        list.Add(missionId);
        // state is passed through as the raw int received from the caller.
        list.Add(state);

        innerCall("OnMissionCallBack", list.ToArray());
    }

    /// <summary>
    /// 游戏奖励调用
    /// </summary>
    public static void OnReward(int vcAmount, string reason)
    {
        Debug.LogError("On Reward");

        ArrayList list = new ArrayList();

        // vcAmount is an int here, whereas OnChargeCallBack sends its vcAmount as a float.
        list.Add(vcAmount);
        list.Add(reason);

        innerCall("OnReward", list.ToArray());
    }
}
