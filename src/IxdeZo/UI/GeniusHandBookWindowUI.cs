/*
 * Handbook window that lists every genius in a two-column grid: the hero's own geniuses first,
 * then the rest in GeniusComparer order, with a divider object between the two groups.
 * SetUnlockedGeniusUI rebuilds the whole grid from scratch. It runs when the window opens, and
 * again whenever the "Data" channel reports a genius gained or leveled up while the window is
 * active. The listener is added and removed through the InitEventListener and RemoveEventListener
 * overrides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.UI
{
    public class GeniusHandBookWindowUI : MMUIBaseWindow
    {
        GameObject btn_back;
        UIScrollView geniusSrollView;
        Transform itemParent;
        GameObject cutOff;

        [SerializeField]
        GameObject geniusItemPrefab;

        /// <summary>
        /// Grid layout in local units: the x of the left and right columns, the y of the first row,
        /// and the step down per row.
        /// </summary>
        float xlCor = -175;
        float xrCor = 175;
        float yCor = 259;
        float deltaY = -175f;

        public void EventHandler(string key,Hashtable hash)
        {
            // An inactive window ignores the event; OnWindowOpen rebuilds the grid anyway when the
            // window is shown again.
            if (!this.gameObject.activeSelf)
                return;

            if(key=="GainNewGenius"||key=="GeniusLevelUp")
            {
                SetUnlockedGeniusUI();
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_back).onClick = BackToGeniusWindow;
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            Singleton<MessageManager>.Instance.AddListener(EventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler,"Data");
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();

		}

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            SetUnlockedGeniusUI();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            btn_back=MMUIHelper.FindDeepChild(gameObject,"btn_back").gameObject;
            geniusSrollView=MMUIHelper.FindDeepChild<UIScrollView>(gameObject,"geniusPanel");
            cutOff=MMUIHelper.FindDeepChild(gameObject,"cutoff").gameObject;
            itemParent=MMUIHelper.FindDeepChild(geniusSrollView.gameObject,"itemParent");
        }

        public void SetUnlockedGeniusUI()
        {
            List<GeniusInfo> unlockedGeniusList = User.Me.CurHero.GeniusList;
            List<GeniusInfo> lockedGeniusList = new List<GeniusInfo>();
            // A genius counts as locked when the hero's ContainsGenius check fails for it. The
            // hero's own list is used as it is, without sorting.
            foreach (GeniusInfo t_one in Singleton<GeniusManager>.Instance.AllGeniusList)
            {
                if (!User.Me.CurHero.ContainsGenius(t_one))
                {
                    lockedGeniusList.Add(t_one);
                }
            }

            lockedGeniusList.Sort(new GeniusComparer());

            int cnt = 0;
            int col = 0;
            int row = 0;
            float fX = 0;
            float fY = 0;
            MMUIHelper.DestroyAllChildren(itemParent);

            foreach(GeniusInfo t_one in unlockedGeniusList)
            {
                GameObject t_new = GameObject.Instantiate(geniusItemPrefab) as GameObject;
                t_new.GetComponent<GeniusBookSingleUI>().SetGeniusInfo(t_one);
                t_new.transform.SetParent(itemParent);

                // Two items per row: cnt 3 gives row 1, column 1, so x = 175 and y = 259 - 175 =
                // 84.
                row = cnt / 2;
                col = cnt % 2;
                fX = col == 0 ? xlCor : xrCor;
                fY = yCor + deltaY * row;
                t_new.transform.localPosition = new Vector3(fX,fY,0);
                t_new.transform.localScale = Vector3.one;
                t_new.transform.localRotation = Quaternion.identity;
                cnt++;
            }

            cutOff.SetActive(true);
            // The divider sits 108 below the last unlocked row. With no unlocked geniuses, fY is
            // still 0 and the divider goes to a fixed y of 345.
            cutOff.transform.localPosition = fY == 0 ? new Vector3(0, 345, 0) : new Vector3(0, fY - 108, 0);

            // An odd count is rounded up so the locked section always starts on a new row: with 3
            // unlocked items, the first locked one takes slot 4, which is row 2.
            if(cnt % 2==1)
                cnt++;

            foreach(GeniusInfo t_one in lockedGeniusList)
            {
                GameObject t_new = GameObject.Instantiate(geniusItemPrefab) as GameObject;
                t_new.GetComponent<GeniusBookSingleUI>().SetGeniusInfo(t_one);
                t_new.transform.SetParent(itemParent);

                row = cnt / 2;
                col = cnt % 2;
                fX = col == 0 ? xlCor : xrCor;
                fY = yCor + deltaY * row;
                // Locked items are shifted 35 further down to leave room for the divider, so slot
                // 4 lands at y = 259 - 350 - 35 = -126.
                t_new.transform.localPosition = new Vector3(fX,fY - 35,0);
                t_new.transform.localScale = Vector3.one;
                t_new.transform.localRotation = Quaternion.identity;
                cnt++;
            }

            // The divider is kept only when a locked section sits below it.
            if(lockedGeniusList.Count == 0)
            {
                cutOff.SetActive(false);
            }


        }

        private void BackToGeniusWindow(GameObject button)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("GeniusWindow");
        }

        /// <summary>
        /// Puts geniuses that can level up first. Between two that are neither unlocked nor ready
        /// to level up, the one with more fragments comes first, because the negated CompareTo
        /// turns ascending into descending. Every other pair compares equal, and List.Sort is not
        /// stable, so their relative order may change.
        /// </summary>
        public class GeniusComparer : IComparer<IxdeZo.Data.GeniusInfo>
        {
            public int Compare(IxdeZo.Data.GeniusInfo x, IxdeZo.Data.GeniusInfo y)
            {
                if (x.IsLevelUpAvailable && !y.IsLevelUpAvailable)
                {
                    return -1;
                }
                else if (!x.IsLevelUpAvailable && y.IsLevelUpAvailable)
                {
                    return 1;
                }
                else if (!x.IsUnlocked && !x.IsLevelUpAvailable &&
                         !y.IsUnlocked && !y.IsLevelUpAvailable)
                {
                    return -((int)User.Me.CurHero.GeniusFragList[x.Id]).CompareTo((int)User.Me.CurHero.GeniusFragList[y.Id]);
                }
                else
                {
                    return 0;
                }
            }
        }


    }
}
