/*
 * Builds the pet collection window: three slot tiles filled from PetManager.CurrentPetSlot, and a
 * scrollable grid with one prefab instance per entry in AllPetList. LoadContent maps slot numbers
 * 1 to 3 to their GameObjects. OnInitialize builds the grid, wires the cultivate and draw buttons
 * and subscribes to the "Data" channel. OnWindowOpen fills the slots, sets their lock state and
 * refreshes the grid. While the window is active, "GeneratePet", "BackPet" and "UpPet" events
 * re-run RefreshPet.
 */
using System.Collections.Generic;
using System.Collections;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetWindowUI : MMUIBaseWindow
    {
        GameObject btn_petDrawing;
        GameObject btn_petCultivate;
        GameObject Pet1;
        GameObject Pet2;
        GameObject Pet3;
        Transform petPanel;
        [SerializeField]
        GameObject PetItemPrefab;
        private List<GameObject> PetItemList = new List<GameObject>();
        private Dictionary<int, GameObject> PetSlotDic = new Dictionary<int, GameObject>();
        /// <summary>
        /// Orders pets first by star-upgrade availability, then by level-upgrade availability, then
        /// by CurrentPetState, each descending because CompareTo is negated, and last by
        /// ThisQuality ascending. For example, if two pets both have a star upgrade ready but only
        /// one has a level upgrade ready, that one sorts first.
        /// </summary>
        public class PetWindowComparer : IComparer<PetInfo>
        {
            public int Compare(PetInfo x, PetInfo y)
            {
                if (x.IsPetStarAvailable.CompareTo(y.IsPetStarAvailable) != 0)
                {
                    return -x.IsPetStarAvailable.CompareTo(y.IsPetStarAvailable);
                }
                if (x.IsPetLevelAvailable.CompareTo(y.IsPetLevelAvailable) != 0)
                {
                    return -x.IsPetLevelAvailable.CompareTo(y.IsPetLevelAvailable);
                }
                if (x.CurrentPetState.CompareTo(y.CurrentPetState) != 0)
                {
                    return -x.CurrentPetState.CompareTo(y.CurrentPetState);
                }
                return x.ThisQuality.CompareTo(y.ThisQuality);
            }
        }

        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }
        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (!gameObject.activeSelf)
                return;
            // All three keys lead to the same redraw. Any other key is ignored.
            switch (key)
            {

                case "GeneratePet":
                    RefreshPet();
                    break;
                case "BackPet":
                    RefreshPet();
                    break;
                case "UpPet":
                    RefreshPet();
                    break;
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            GenerateAllPet();

            UIEventListener.Get(btn_petCultivate).onClick = (go) =>
            {
                // Cultivation opens only if CurrentPetList holds at least one pet; otherwise a
                // localized notice is shown.
                if (PetManager.Instance.CurrentPetList.Count == 0)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_642"));
                    return;
                }
                MMUIManager.Instance.OpenWindow("PetCultivateWindow");
            };
            UIEventListener.Get(btn_petDrawing).onClick = (go) =>
            {
                // Opens the store on its pet page, passing PetWindow as the Source entry.
                MMUIManager.Instance.OpenWindow("StoreWindow",
                MMUIHelper.Hash("Page", "Pet", "Source", "PetWindow"));
            };
            Register("Data");
        }
        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            btn_petDrawing = MMUIHelper.FindDeepChild(gameObject, "btn_petDrawing").gameObject;
            btn_petCultivate = MMUIHelper.FindDeepChild(gameObject, "btn_petCultivate").gameObject;

            Pet1 = MMUIHelper.FindDeepChild(gameObject, "pet1").gameObject;
            Pet2 = MMUIHelper.FindDeepChild(gameObject, "pet2").gameObject;
            Pet3 = MMUIHelper.FindDeepChild(gameObject, "pet3").gameObject;
            petPanel = MMUIHelper.FindDeepChild(gameObject, "petPanel");
            PetSlotDic.Add(1, Pet1);
            PetSlotDic.Add(2, Pet2);
            PetSlotDic.Add(3, Pet3);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Only keys present in CurrentPetSlot get a pet. Each key must be 1, 2 or 3, or the
            // dictionary lookup throws.
            foreach (var item in PetManager.Instance.CurrentPetSlot)
            {
                PetSlotDic[item.Key].GetComponent<PetDicItemUI>().SetPet(item.Value);
            }
            foreach (var item in PetSlotDic)
            {
                // A slot is unlocked when its number is no greater than the entry count of
                // CurrentPetSlot. With two entries, slots 1 and 2 unlock and slot 3 stays locked.
                if (item.Key <= PetManager.Instance.CurrentPetSlot.Count)
                    item.Value.GetComponent<PetDicItemUI>().isLocked = false;
                else
                    item.Value.GetComponent<PetDicItemUI>().isLocked = true;
                item.Value.GetComponent<PetDicItemUI>().RefreshUI();
            }
            RefreshPet();
        }

        /// <summary>
        /// 生成全部宠物
        /// </summary>
        public void GenerateAllPet()
        {
            // Earlier instances are destroyed first, so a second call rebuilds the grid instead of
            // stacking duplicates.
            if (PetItemList.Count > 0)
            {
                for (int i = 0; i < PetItemList.Count; i++)
                {
                    Destroy(PetItemList[i]);
                }
                PetItemList.Clear();
            }
            for (int i = 0; i < PetManager.Instance.AllPetList.Count; i++)
            {
                GameObject temp = Instantiate(PetItemPrefab);
                temp.transform.parent = petPanel;
                temp.transform.localScale = Vector3.one;
                // Items are laid out two per row, 340 apart horizontally and 170 lower per row,
                // starting from (-170, -273). Index 3 has i % 2 = 1 and i / 2 = 1, so it lands at
                // (170, -443).
                temp.transform.localPosition = new Vector3(-170, -273, 0) + new Vector3(i % 2 * 340, -(i / 2 * 170), 0);
                // UIDragScrollView lets a drag that starts on an item scroll the enclosing panel.
                temp.AddComponent<UIDragScrollView>();
                PetItemList.Add(temp);
            }
        }

        /// <summary>
        ///刷新宠物
        /// </summary>
        public void RefreshPet()
        {
            foreach (var item in PetManager.Instance.CurrentPetSlot)
            {
                PetSlotDic[item.Key].GetComponent<PetDicItemUI>().SetPet(item.Value);
            }

            // The dictionary values are copied into a list so they can be sorted. Grid items are
            // then matched to pets by sorted position, not by id.
            List<PetInfo> petList = new List<PetInfo>();
            foreach (var item in PetManager.Instance.AllPetList)
            {
                petList.Add(item.Value);
            }
            petList.Sort(new PetWindowComparer());

            // Grid item i shows the i-th sorted pet, so petList must hold at least as many entries
            // as PetItemList.
            for (int i = 0; i < PetItemList.Count; i++)
            {
                PetItemList[i].GetComponent<PetBookItemUI>().SetPet(petList[i]);
            }

        }

        /// <summary>
        /// Goes back to the castle window after closing this one.
        /// </summary>
        public void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("PetWindow");
            MMUIManager.Instance.OpenWindow("CastleWindow");
        }
    }
}
