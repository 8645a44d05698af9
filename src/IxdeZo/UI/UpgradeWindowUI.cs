/*
 * Drives the hero upgrade window. It holds a draggable hero model, an upgrade button, and either a
 * finished panel or two tabs with a task list and an intro page. Data messages with the upgrade,
 * reborn or fast-fight keys trigger RefreshUI while the window is active. RefreshUI picks its
 * texts by whether the target is an upgrade or a reborn, then refreshes whichever tab pageName
 * names; PageSwitch changes that tab and its button sprites. RefreshTask builds the task rows, and
 * OnInitDailyTasklData fills each row through the scroll view.
 */
using Wellavia;
using FensaVel.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data = IxdeZo.Data;
using IxdeZo.Fashion;

namespace IxdeZo.UI
{
    public class UpgradeWindowUI : MMUIBaseWindow
    {
        GameObject btn_back;

        LoopScrollView upgradeTaskScrollView;

        GameObject btn_upgrade;
        GameObject btn_upgradePage;
        GameObject btn_detail;
        GameObject btn_rebornDetail;
        GameObject haveNew;

        GameObject unfinishContent;
        GameObject taskPage;
        GameObject introPage;
        GameObject finishContent;
        DragModel DragHeroModel;
        UILabel label_upgradeTips;

        GameObject testButton1;
        GameObject testButton;


        GameObject model_hero;

        [SerializeField]
        GameObject[] HeroModels;

        /// <summary>
        /// Name of the visible tab: only "upgradePage" selects the task list, and any other value
        /// selects the intro page.
        /// </summary>
        string pageName = "upgradePage";

        public void Register(string type)
        {
            Singleton<Data.MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Keys other than the three below are ignored, and the hashtable is never read.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            // Messages that arrive while the window is hidden are dropped; OnWindowOpen refreshes
            // on its own anyway.
            if (this.gameObject.activeSelf)
            {
                if (key == "Upgrade_hero" || key == "Reborn_hero" || key == "FastFight")
                {
                    RefreshUI();
                }
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // The listener is added once at initialisation and removed in OnDestroy.
            Register("Data");
            // These handlers use buttons found in LoadContent, which must have run before this.
            UIEventListener.Get(btn_back).onClick = ClosePage;
            UIEventListener.Get(btn_rebornDetail).onClick = go =>
                {
                    MMUIManager.Instance.OpenWindow("RevivalRulePopup");
                };

            UIEventListener.Get(testButton).onClick = go =>
            {
                Data.UpgradeManager.Instance.ShowRevivalPopup();
            };

            UIEventListener.Get(testButton1).onClick = go =>
            {
                Data.UpgradeManager.Instance.WhenUpgradeSuccess();
            };
        }

        public override void LoadContent()
        {
            btn_back = MMUIHelper.FindDeepChild(this.gameObject, "btn_back").gameObject;

            upgradeTaskScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");

            btn_upgrade = MMUIHelper.FindDeepChild(this.gameObject, "btn_upgrade").gameObject;
            btn_upgradePage = MMUIHelper.FindDeepChild(this.gameObject, "btn_upgradePage").gameObject;
            btn_detail = MMUIHelper.FindDeepChild(this.gameObject, "btn_detail").gameObject;
            btn_rebornDetail = MMUIHelper.FindDeepChild(this.gameObject, "btn_rebornDetail").gameObject;
            haveNew = MMUIHelper.FindDeepChild(this.gameObject, "haveNew").gameObject;

            unfinishContent = MMUIHelper.FindDeepChild(this.gameObject, "Content").gameObject;

            finishContent = MMUIHelper.FindDeepChild(this.gameObject, "EndContent").gameObject;

            taskPage = MMUIHelper.FindDeepChild(this.gameObject, "taskPage").gameObject;
            introPage = MMUIHelper.FindDeepChild(this.gameObject, "introPage").gameObject;
            DragHeroModel = MMUIHelper.FindDeepChild<DragModel>(this.gameObject, "HeroModelBg");
            label_upgradeTips = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_upgradeTips");

            testButton = MMUIHelper.FindDeepChild(gameObject, "testButton").gameObject;
            testButton1 = MMUIHelper.FindDeepChild(gameObject, "testButton1").gameObject;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // RefreshUI uses the previous pageName, and then PageSwitch selects the task tab, so
            // the window opens on the tasks unless the upgrade is at its maximum.
            RefreshUI();
            PageSwitch(btn_upgradePage);
        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
        }


        public override void OnDestroy()
        {
            // Removes the same handler and message type that OnInitialize registered.
            Singleton<Data.MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public void ClosePage(GameObject btn)
        {
            // Closing this window returns to the hero detail window.
            MMUIManager.Instance.CloseWindow("UpgradeWindow");

            MMUIManager.Instance.OpenWindow("HeroDetailWindow");
        }

        public void RefreshUI()
        {
            // The hero model is created only once and reused; later refreshes only change its
            // fashion.
            if (model_hero == null)
            {
                model_hero = ModelShowHelper.CreateHeroShowModel(User.Me.CurHero.HeroType);
                // The model is placed under the drag area's heroBg child and handed to DragModel
                // as the object it drags.
                model_hero.transform.SetParent(DragHeroModel.transform.FindChild("heroBg"));
                model_hero.transform.localScale = new Vector3(350f, 350f, 350f);
                model_hero.transform.localPosition = new Vector3(0, -202f, -323f);
                model_hero.transform.localRotation = Quaternion.Euler(0, -180, 0);
                DragHeroModel.DragedModel = model_hero;
            }
            var fashionCpt = Data.FashionManager.Instance.GetFashionCptData(User.Me.CurHero);
            // A body ID of 5 or more is set to 5; otherwise it follows the current level halved
            // plus one, so level 5 gives 3.
            fashionCpt.bodyID = fashionCpt.bodyID >= 5 ? 5 : (int)Data.UpgradeManager.Instance.currentLevel / 2 + 1;
            model_hero.GetComponent<FashionCpt>().SetFashion(fashionCpt, 0);

            // Reassigning onClick replaces the earlier handler instead of adding another.
            UIEventListener.Get(btn_upgrade).onClick = (go) =>
            {
                Data.UpgradeManager.Instance.GoUpgrade();
            };

            if (Data.NewLogicManager.Instance.IsUpgradeAvailable)
            {
                haveNew.gameObject.SetActive(true);
            }
            else
            {
                haveNew.gameObject.SetActive(false);
            }

            // The reborn detail button and the reborn texts appear for every target type other
            // than Upgrade.
            if (Data.UpgradeManager.Instance.TargetType == Data.UpgradeType.Upgrade)
            {
                btn_rebornDetail.gameObject.SetActive(false);
                MMUIHelper.FindDeepChild<UILabel>(btn_upgrade, "label_upgrade").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_56");
                MMUIHelper.FindDeepChild<UILabel>(btn_upgradePage, "Label").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_83");
                MMUIHelper.FindDeepChild<UILabel>(btn_detail, "Label").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_85");
                label_upgradeTips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_250");
            }
            else
            {
                btn_rebornDetail.gameObject.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(btn_upgrade, "label_upgrade").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_58");
                MMUIHelper.FindDeepChild<UILabel>(btn_upgradePage, "Label").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_84");
                MMUIHelper.FindDeepChild<UILabel>(btn_detail, "Label").text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_86");
                label_upgradeTips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_251");
            }

            // At the maximum, the finished panel replaces the tabs and the method returns before
            // the tab handlers are assigned; PageSwitch also returns early in this state.
            if (Data.UpgradeManager.Instance.IsMax)
            {
                finishContent.gameObject.SetActive(true);
                unfinishContent.gameObject.SetActive(false);
                haveNew.gameObject.SetActive(false);
                return;
            }

            // Both tabs share PageSwitch, which tells them apart by the button's GameObject name.
            UIEventListener.Get(btn_upgradePage).onClick = PageSwitch;
            UIEventListener.Get(btn_detail).onClick = PageSwitch;

            finishContent.gameObject.SetActive(false);
            unfinishContent.gameObject.SetActive(true);

            if (pageName == "upgradePage")
            {
                RefreshTask();
            }
            else
            {
                introPage.GetComponent<IntroPageUI>().RefreshUI();
            }
        }

        public void PageSwitch(GameObject btn)
        {

            if (Data.UpgradeManager.Instance.IsMax)
            {
                return;
            }

            // Both pages are hidden and both tabs are reset to the same sprite. Then only the
            // clicked tab gets the other sprite and shows its page; a button with any name other
            // than btn_upgradePage selects the intro page.
            taskPage.gameObject.SetActive(false);
            introPage.gameObject.SetActive(false);

            // normalSprite is set along with spriteName so that NGUI's button state changes return
            // to the new sprite and not the old one.
            btn_upgradePage.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            btn_upgradePage.GetComponent<UIButton>().normalSprite = "4.1_button_2_2";
            btn_detail.GetComponent<UISprite>().spriteName = "4.1_button_2_2";
            btn_detail.GetComponent<UIButton>().normalSprite = "4.1_button_2_2";

            if (btn.name == "btn_upgradePage")
            {
                btn_upgradePage.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
                btn_upgradePage.GetComponent<UIButton>().normalSprite = "4.1_button_2_1";

                taskPage.gameObject.SetActive(true);

                RefreshTask();
                pageName = "upgradePage";
            }
            else
            {
                btn_detail.GetComponent<UISprite>().spriteName = "4.1_button_2_1";
                btn_detail.GetComponent<UIButton>().normalSprite = "4.1_button_2_1";

                introPage.gameObject.SetActive(true);

                introPage.GetComponent<IntroPageUI>().RefreshUI();
                pageName = "introPage";
            }
        }

        public void RefreshTask()
        {
            List<LoopItemData> loopItemDataList = new List<LoopItemData>();
            List<Data.UpgradeTaskInfo> taskList = Data.UpgradeManager.Instance.CurrentUpgradeTaskList;
            // Rows are built in the order TaskStateComparator gives; List.Sort reorders the list
            // the property returned.
            taskList.Sort(new Data.TaskStateComparator<Data.UpgradeTaskInfo>());
            for (int i = 0; i < taskList.Count; i++)
            {
                UpgradeTaskItem.TaskItemData taskItemData = new UpgradeTaskItem.TaskItemData(taskList[i]);
                loopItemDataList.Add(taskItemData);
            }

            // OnInitDailyTasklData is passed as the callback that fills a row object from its
            // TaskItemData.
            upgradeTaskScrollView.CommonInitOrReset(loopItemDataList, OnInitDailyTasklData);

        }
        void OnInitDailyTasklData(LoopItemObject upgradetask, LoopItemData itemData)
        {
            // The row's widget must carry an UpgradeTaskItem and the data must be a TaskItemData;
            // otherwise the cast gives null and the next call throws.
            UpgradeTaskItem.TaskItemData data = itemData as UpgradeTaskItem.TaskItemData;
            UpgradeTaskItem item = upgradetask.widget.GetComponent<UpgradeTaskItem>();
            item.SetThisTaskInfo(data.UpgradeTaskData);
        }
    }
}
