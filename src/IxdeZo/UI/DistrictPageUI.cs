// The game's district picker on the login window: one button per district of the list; picking one makes it the current district.
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DistrictPageUI : MonoBehaviour
    {
        /// <summary>The button made for each district: a "label_disName" label and a "state" sprite.</summary>
        public GameObject DistrictItemPrefab;
        /// <summary>Where the buttons go (a UIGrid).</summary>
        public Transform ItemParent;
        /// <summary>Hides the page without a change.</summary>
        public GameObject btn_close;

        private List<GameObject> items = new List<GameObject>();

        void Awake()
        {
            if (btn_close != null)
            {
                UIEventListener.Get(btn_close).onClick = delegate (GameObject button)
                {
                    gameObject.SetActive(false);
                };
            }
        }

        /// <summary>
        /// Lists DistrictManager.DistrictList again: name, state icon and text per district; a
        /// click makes that district current and casts "Data"/"ChangeDistrict".
        /// </summary>
        public void Refresh()
        {
            foreach (GameObject item in items)
            {
                Destroy(item);
            }
            items.Clear();

            Transform parent = ItemParent != null ? ItemParent : transform;
            foreach (DistrictData district in DistrictManager.DistrictList)
            {
                DistrictData thisDistrict = district;
                GameObject item = (GameObject)Instantiate(DistrictItemPrefab);
                item.name = "district_" + district.DisId;
                item.transform.SetParent(parent);
                item.transform.localScale = Vector3.one;
                UILabel nameLabel = MMUIHelper.FindDeepChild<UILabel>(item, "label_disName");
                if (nameLabel != null)
                {
                    nameLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_102", district.DisId, district.DisName);
                }
                UISprite stateIcon = MMUIHelper.FindDeepChild<UISprite>(item, "state");
                if (stateIcon != null)
                {
                    stateIcon.spriteName = CommonUIUtil.GetDistrictStateSN(district.DisState);
                    UILabel stateLabel = MMUIHelper.FindDeepChild<UILabel>(stateIcon.gameObject, "Label");
                    if (stateLabel != null)
                    {
                        stateLabel.text = CommonUIUtil.GetDistrictStateDes(district.DisState);
                    }
                }
                UIEventListener.Get(item).onClick = delegate (GameObject button)
                {
                    DistrictManager.CurDistrict = thisDistrict;
                    Singleton<MessageManager>.Instance.CastEvent("Data", "ChangeDistrict");
                };
                items.Add(item);
            }

            UIGrid grid = parent.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }
}
