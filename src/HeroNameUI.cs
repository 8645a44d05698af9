/*
 * Shows a name, a "Lv." level and up to two badge icons on an info bar. Awake finds the labels and
 * the two icon slots by name, so RefreshName must not run before it. LoadContent is protected
 * virtual, and an override that skips the base call leaves the labels and the icon list unset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;

/// <summary>
/// 英雄和英雄的附属小弟，贩卖机都可以放的信息条UI。
/// </summary>
public class HeroNameUI : MonoBehaviour
{

    private GameObject icon1;
    private GameObject icon2;

    protected UILabel label_name;
    protected UILabel label_level;

    private List<GameObject> icons = new List<GameObject>();


    void Start()
    {

    }


    void Update()
    {

    }

    void Awake()
    {
        LoadContent();

    }

    /// <summary>
    /// 加载ui物体
    /// </summary>
    protected virtual void LoadContent()
    {        
        label_name = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_name");
        label_level = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_level");

        icon1 = MMUIHelper.FindDeepChild(this.gameObject, "icon1").gameObject; 
        icon2 = MMUIHelper.FindDeepChild(this.gameObject, "icon2").gameObject;
        icons.Add(icon1);
        icons.Add(icon2);
    }

    public void RefreshName(string name,int rebornLevel,int cardType,int curLevel)
    {
        label_name.text = name;
        label_level.text = "Lv." + curLevel.ToString(); 


        // Every icon is hidden first, so a badge from a previous call does not stay visible.
        foreach (var icon in icons)
        {
            icon.SetActive(false);
        }
        List<string> spriteStringList = new List<string>();
		if(rebornLevel > 0)
		{
			spriteStringList.Add("ding_8_" + rebornLevel.ToString());
		}
        if (cardType > 0)
        {
            //有卡片,显示卡片icon
            spriteStringList.Add("ding_10_" + cardType.ToString());
        }

        // Badges fill the slots in order: a reborn badge takes icon1 and pushes a card badge to
        // icon2. With rebornLevel 0 and cardType 3, only icon1 shows, using sprite "ding_10_3".
        for (int i = 0; i < spriteStringList.Count; i++)
        {
            icons[i].SetActive(true);
            icons[i].GetComponent<UISprite>().spriteName = spriteStringList[i];

        }


    }

}
