// First-commit code opens this window (PetWindowUI btn_petCultivate, PetBookItemUI with "PetInfo") and no file held it:
// the heads of the hero's pets (PetHeadUI), and for the pet chosen the cultivation pages (level, refine, wash, skill: a
// detail page and an item page each) that its tabs (PetButtonToggle) switch between; btn_color and btn_reborn open
// PetColorPopup and PetRebornPopup{Pet}.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Works as a chain: OnWindowOpen rebuilds the heads and calls SetPet, SetPet marks the chosen
    /// head and calls ShowPage, and ShowPage activates one page and hands the pet to its
    /// components. Data events redraw the shown page through RefreshPage without passing the pet
    /// again.
    /// </summary>
    public class PetCultivateWindowUI : MMUIBaseWindow
    {
        [SerializeField]
        GameObject petHeadPrefab;
        Transform petHeads;
        UILabel label_petName;
        Transform tabs;
        Transform pages;
        GameObject btn_color;
        GameObject btn_reborn;
        GameObject btn_close;
        PetInfo thisPet;
        /// <summary>
        /// OnWindowOpen does not reset this, so switching pets or reopening the window returns to
        /// the last tab shown; "Level" applies only the first time.
        /// </summary>
        string currentPage = "Level";
        /// <summary>
        /// Mirrors the head objects under petHeads and is rebuilt together with them on every open.
        /// </summary>
        private List<PetHeadUI> PetHeadList = new List<PetHeadUI>();

        /// <summary>
        /// Each call adds EventHandler for one message type; OnDestroy removes only the "Data"
        /// listener, which matches the single Register call in OnInitialize.
        /// </summary>
        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }

        /// <summary>
        /// Each data event (feeding, star up, refine, wash, skill, golden, reborn) shows the pet anew.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            // Events that arrive while the window is hidden or before any pet is set are dropped;
            // the next open rebuilds everything through OnWindowOpen.
            if (!gameObject.activeSelf || thisPet == null)
                return;
            RefreshPage();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            petHeads = MMUIHelper.FindDeepChild(gameObject, "petHeads");
            label_petName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_petName");
            tabs = MMUIHelper.FindDeepChild(gameObject, "tabs");
            pages = MMUIHelper.FindDeepChild(gameObject, "pages");
            btn_color = MMUIHelper.FindDeepChild(gameObject, "btn_color").gameObject;
            btn_reborn = MMUIHelper.FindDeepChild(gameObject, "btn_reborn").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Tab names give the page names: a child "btn_Refine" yields "Refine", which ShowPage
            // turns into "page_Refine".
            for (int i = 0; i < tabs.childCount; i++)
            {
                // page is a fresh local in each iteration, so each click handler keeps its own
                // page name.
                string page = tabs.GetChild(i).name.Substring("btn_".Length);
                UIEventListener.Get(tabs.GetChild(i).gameObject).onClick = (GameObject button) =>
                {
                    ShowPage(page);
                };
            }
            UIEventListener.Get(btn_color).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("PetColorPopup");
            };
            UIEventListener.Get(btn_reborn).onClick = (GameObject button) =>
            {
                // The reborn popup receives the current pet under the key "Pet", not "PetInfo".
                MMUIManager.Instance.OpenWindow("PetRebornPopup", MMUIHelper.Hash("Pet", thisPet));
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("PetCultivateWindow");
                // Closing goes back to the pet window instead of just removing this one.
                MMUIManager.Instance.OpenWindow("PetWindow");
            };
            Register("Data");
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        /// <summary>
        /// "PetInfo" is the pet to show; without it the first pet the hero owns.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The old heads are destroyed and the list is cleared together, so PetHeadList never
            // refers to destroyed heads.
            MMUIHelper.DestroyAllChildren(petHeads);
            PetHeadList.Clear();
            foreach (PetInfo pet in PetManager.Instance.CurrentPetList)
            {
                GameObject head = Instantiate(petHeadPrefab);
                head.transform.parent = petHeads;
                // Scale is reset after reparenting through transform.parent, which keeps the world
                // scale rather than the prefab's local scale.
                head.transform.localScale = Vector3.one;
                PetHeadUI headUI = head.GetComponent<PetHeadUI>();
                headUI.SetPet(pet);
                UIEventListener.Get(head).onClick = (GameObject go) =>
                {
                    // The handler reads headUI.thisPet at click time, so the head selects whatever
                    // pet it holds then.
                    SetPet(headUI.thisPet);
                };
                PetHeadList.Add(headUI);
            }
            // Without "PetInfo" this falls back to the first owned pet, so an empty pet list
            // throws here. A "PetInfo" value that is not a PetInfo becomes null through "as", and
            // ShowPage then fails on thisPet.
            SetPet(hash != null && hash.ContainsKey("PetInfo") ? hash["PetInfo"] as PetInfo : PetManager.Instance.CurrentPetList[0]);
        }

        void SetPet(PetInfo pet)
        {
            thisPet = pet;
            // Only the head holding this same PetInfo instance is marked; the comparison is by
            // reference.
            PetHeadList.ForEach(t => t.SetActive(t.thisPet == pet));
            // Re-shows the tab already open, now filled with the new pet.
            ShowPage(currentPage);
        }

        /// <summary>
        /// A page is "page_<name>" under "pages": it holds its detail page and its item page.
        /// </summary>
        void ShowPage(string page)
        {
            currentPage = page;
            for (int i = 0; i < pages.childCount; i++)
            {
                // Only the child named "page_" plus the page is shown. If none matches, all pages
                // are hidden and pages.Find below returns null, so the component search throws.
                pages.GetChild(i).gameObject.SetActive(pages.GetChild(i).name == "page_" + page);
            }
            for (int i = 0; i < tabs.childCount; i++)
            {
                // Every child of tabs must carry a PetButtonToggle, or GetComponent returns null
                // here.
                tabs.GetChild(i).GetComponent<PetButtonToggle>().SetActive(tabs.GetChild(i).name == "btn_" + page);
            }
            Transform shown = pages.Find("page_" + page);
            // With three spaces before the level, for example "name   Lv.12".
            label_petName.text = thisPet.LocalName + "   Lv." + thisPet.CurrentLevel;
            // GetComponentsInChildren without arguments skips inactive objects, so only components
            // that are active inside the page just shown receive the pet.
            foreach (BasePetDetailPage detail in shown.GetComponentsInChildren<BasePetDetailPage>())
            {
                detail.SetPet(thisPet);
            }
            foreach (BasePetItemPage item in shown.GetComponentsInChildren<BasePetItemPage>())
            {
                item.SetPet(thisPet);
            }
        }

        /// <summary>
        /// Unlike ShowPage, this does not pass the pet again; it asks each component to redraw with
        /// the pet it already holds. It also refreshes every head, because an event may have
        /// changed any pet's level or stars.
        /// </summary>
        void RefreshPage()
        {
            label_petName.text = thisPet.LocalName + "   Lv." + thisPet.CurrentLevel;
            PetHeadList.ForEach(t => t.RefreshUI());
            Transform shown = pages.Find("page_" + currentPage);
            foreach (BasePetDetailPage detail in shown.GetComponentsInChildren<BasePetDetailPage>())
            {
                detail.RefreshUI();
            }
            foreach (BasePetItemPage item in shown.GetComponentsInChildren<BasePetItemPage>())
            {
                item.RefreshUI();
            }
        }
    }
}
