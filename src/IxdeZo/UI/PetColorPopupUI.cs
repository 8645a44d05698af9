/*
 * Popup that uses item 34 on a chosen pet. Opening shows the item's name, description and held
 * count, then rebuilds a grid of pet heads sorted by PetWindowComparer. Clicking a head that is
 * not locked selects it. GoldenPet checks for a selection, rejects a pet whose ColorType is 1,
 * checks the item count, consumes one item, calls PetManager.GoldenPet and closes the window.
 * OnInitialize wires btn_color and btn_close, so LoadContent must already have found them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using IxdeZo.Data;
using FensaVel.UI;
using IxdeZo.UI;

namespace IxdeZo.UI
{
    public class PetColorPopupUI : MMUIBaseWindow
    {
        GameObject btn_color;
        GameObject btn_close;
        UILabel label_curNum;
        UILabel label_des;
        UILabel label_itemName;
        Transform petHeadBg;
        ItemInfo thisItem;
        public GameObject petHeadIcon;
        PetInfo SelectedPet;
        /// <summary>
        /// Holds the spawned heads so SelectPet can clear every highlight; it is emptied and
        /// refilled by each GeneratePetHead.
        /// </summary>
        List<GameObject> PetHeadList = new List<GameObject>();
        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_color).onClick = GoldenPet;
            UIEventListener.Get(btn_close).onClick = delegate(GameObject go) { MMUIManager.Instance.CloseWindow("PetColorPopup"); };
        }

        public override void LoadContent()
        {
            btn_color = MMUIHelper.FindDeepChild(gameObject, "btn_color").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            label_curNum = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curNum");//当前持有数量
            label_itemName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_itemName");
            label_des = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            petHeadBg = MMUIHelper.FindDeepChild(gameObject, "petHeadBg");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public void RefreshUI()
        {
            // The same item id 34 is used for display here and for the count check and consumption
            // in GoldenPet.
            ItemInfo item = ItemManager.Instance.GetItemInfoByID(34);
            label_des.text = item.LocalDescription;
            label_curNum.text = ItemManager.Instance.GetItemNumById(34).ToString();
            label_itemName.text = item.LocalName;
            GeneratePetHead();
        }

        private void GeneratePetHead()
        {
            // Old heads are destroyed and the selection is reset on every open, so a reopened
            // popup never keeps a stale choice.
            MMUIHelper.DestroyAllChildren(petHeadBg);
            PetHeadList.Clear();
            SelectedPet = null;
            //遍历dictionary并排序
            List<PetInfo> SortList = new List<PetInfo>();
            foreach (var pair in PetManager.Instance.AllPetList)
            {
                SortList.Add(pair.Value);
            }
            SortList.Sort(new PetWindowComparer());
            for (int i = 0; i < SortList.Count;i++ )
            {
                GameObject obj = GameObject.Instantiate(petHeadIcon) as GameObject;
                obj.transform.parent = petHeadBg;
                obj.transform.localScale = Vector3.one;
                // Four columns 130 apart, starting at (-200, 65). Example: i = 5 gives column 1
                // and row 1, so the head sits at (-70, -65).
                obj.transform.localPosition = new Vector3(-200 + i % 4 * 130, 65 -i /4 * 130, 0);
                obj.GetComponent<ColorPetHeadUI>().Refresh(SortList[i]);
                // UIDragScrollView lets a drag that starts on a head scroll the parent scroll
                // view.
                obj.AddComponent<UIDragScrollView>();
                PetHeadList.Add(obj);
                UIEventListener.Get(obj).onClick = SelectPet;
            }
        }

        #region 宠物的比较
        public class PetWindowComparer : IComparer<PetInfo>
        {
            /// <summary>
            /// Pets in the same state are ordered by ascending FightPower; otherwise the negated
            /// compare puts the higher PetState value first.
            /// </summary>
            public int Compare(PetInfo x, PetInfo y)
            {
                if (x.CurrentPetState.CompareTo(y.CurrentPetState) == 0)
                {
                    return x.FightPower.CompareTo(y.FightPower);
                }
                else
                {
                    return -x.CurrentPetState.CompareTo(y.CurrentPetState);
                }
            }
        }

        #endregion

        /// <summary>
        /// 变异宠物
        /// </summary>
        public void GoldenPet(GameObject btn)
        {
            if (SelectedPet == null)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_637"));
                return;
            }
            // A pet with ColorType 1 is refused with its own message before any item is spent.
            if (SelectedPet.ColorType == 1)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_638"));
                return;
            }
            // The count is checked before UseItem, so nothing is consumed when none is held.
            if (ItemManager.Instance.GetItemNumById(34) > 0)
            {
                ItemManager.Instance.UseItem(34,1);
                PetManager.Instance.GoldenPet(SelectedPet);
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_639"));
                MMUIManager.Instance.CloseWindow("PetColorPopup");
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_640"));
            }
        }

        /// <summary>
        /// 选择要变异的宠物
        /// </summary>
        /// <param name="btn"></param>
        public void SelectPet(GameObject btn)
        {
            // Clicking a locked head leaves the current selection as it is.
            if (btn.GetComponent<ColorPetHeadUI>().thisPet.CurrentPetState == PetState.Lock)
            {
                return;
            }
            // Every highlight is cleared before the clicked head is marked, so at most one head is
            // shown as selected.
            foreach (var item in PetHeadList)
            {
                item.GetComponent<ColorPetHeadUI>().SetActive(false);
            }
            btn.GetComponent<ColorPetHeadUI>().SetActive(true);
            SelectedPet = btn.GetComponent<ColorPetHeadUI>().thisPet;
        }
    }
}
