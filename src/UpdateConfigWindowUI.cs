/*
 * A loading screen for the configuration update check. Awake subscribes to ConfigUpdateEvent state
 * changes and caches the widgets, and Start shows the bar at 10% with the status text and progress
 * hidden. Each state name updates the text. "Updating" maps its fraction into the 0.1 to 0.95
 * range of the bar. "NoUpdate" and "FinishUpdating" tell GameManager the update is complete and
 * destroy this object.
 */
using UnityEngine;
using IxdeZo.UI;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo;

public class UpdateConfigWindowUI : MonoBehaviour
{
	private UITexture curProgress;
	private UILabel label_configState;
	private Transform loadingBarEffect;
	
	private GameObject progress;
	
	private void Awake ()
	{
		//注册事件
        Singleton<ConfigUpdateEvent>.Instance.OnUpdateStateChange+= OnConfigStateChange;
		LoadContent();
	}
	
	void LoadContent ()
	{
		curProgress = MMUIHelper.FindDeepChild<UITexture>(gameObject,"curProgress");
		label_configState = MMUIHelper.FindDeepChild<UILabel>(curProgress.gameObject, "progressDes");
		loadingBarEffect = MMUIHelper.FindDeepChild(curProgress.gameObject,"UI_denglu");
		progress = MMUIHelper.FindDeepChild(gameObject, "progress").gameObject;
	}
	
	// Use this for initialization
	void Start ()
	{
		label_configState.text = 
			LocalizationHelper.FormatString("LOCAL_TEXT_CS_106");//"正在检查游戏版本更新";
		curProgress.fillAmount = 0.1f;
		// This matches SetProgress(0.1): -302 + 604 × 0.1 = -241.6.
		loadingBarEffect.transform.localPosition = new Vector3(-241.6f, 6.5f, 0f);
		label_configState.gameObject.SetActive(false);
		progress.SetActive(false);
	}

	private void OnConfigStateChange(string eName,object value)
	{
		switch (eName)
		{
		case "StartCheck":
			label_configState.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_106");//"正在检查游戏版本更新";
			break;
		case "NoUpdate":
			label_configState.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_107");//"您使用的是最新版本";
			SetProgress(0.95f);
			// With nothing to download, the bar jumps to 0.95 and the screen hands off at once.
			CompleteUpdate();
			break;
		case "NeedUpdate":
			label_configState.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_108");//"发现新版本";
			label_configState.gameObject.SetActive(true);
			progress.SetActive(true);
			break;
		case "Updating":
			label_configState.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_109",(float)value);//"正在更新数据";
			// value must be a boxed float; other types throw on unboxing. For example, 0.5 maps to
			// 0.1 + 0.425 = 0.525.
			float progressAmount = 0.1f + 0.85f * (float)value;
			SetProgress(progressAmount);
			break;
		case "FinishUpdating":
			label_configState.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_110");//"数据更新完毕";
			CompleteUpdate();
			break;
		}
	}

	private void SetProgress(float progress)
	{
		curProgress.fillAmount = progress;
		// The effect slides from x -302 at 0 to 302 at 1; for example, 0.95 puts it at 271.8.
		loadingBarEffect.transform.localPosition = new Vector3(-302f + 604f * progress, 6.5f, 0f);
	}

	private void CompleteUpdate()
	{
		MonoSingleton<GameManager>.Instance.AssetBundleUpdateComplete();
		// Notifies GameManager first and then removes this screen.
		Destroy(gameObject);
	}
}
