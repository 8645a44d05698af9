/*
 * Drives a popup that lists each activity currently in its time window as a button on the left and
 * shows the chosen activity's page on the right. Buttons and pages are created on first use and
 * kept in dictionaries keyed by ActivityModel, so reopening reuses them. Each open runs RefreshUI,
 * which rebuilds the active button list and selects the first entry through ChoosePage. It then
 * runs RefreshNew, which sets the new badges by the same index. While the window lives, activity
 * events refresh the current page and new-state events refresh the badges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class EDActivityPopupUI : MMUIBaseWindow
    {
        private GameObject _closeBtn;
        private Transform _leftButtonParent;
        private Transform _rightPage;

        private GameObject _buttonPrefab;

        private Dictionary<ActivityModel, GameObject> _buttons = new Dictionary<ActivityModel, GameObject>(); //根据活动类型缓存左侧button
        private BaseSecondPage _curOpenedPage;
        private Dictionary<ActivityModel, BaseSecondPage> _cachedPages = new Dictionary<ActivityModel, BaseSecondPage>(); //根据活动类型缓存右侧界面

        /// <summary>
        /// Buttons and activities shown this time, filled in step so index i of each list refers to
        /// the same activity; RefreshNew relies on that.
        /// </summary>
        private List<GameObject> _activedButtons = new List<GameObject>();
        private List<ActivityInfo> _activedActivities = new List<ActivityInfo>();
        
        /// <summary>
        /// Prefix for page resources; a page loads from this path plus "page_" and the activity's
        /// ResKeyName.
        /// </summary>
        private string _pagesPath = "Activity/SecondPages/";
        public override void LoadContent()
        {
            _closeBtn = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            _leftButtonParent = MMUIHelper.FindDeepChild(gameObject, "leftButton");
            _rightPage = MMUIHelper.FindDeepChild(gameObject, "rightPage");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            NewLogicManager.Instance.AddEventListener(HandleNewLogic);
            MessageManager.Instance.AddListener(HandleActivityEvent, "Activity");
            UIEventListener.Get(_closeBtn).onClick = CloseWindow;
            // Loaded once here; RefreshUI clones it for each activity model that has no cached
            // button.
            _buttonPrefab = ResourcesGetHelper.GetResource("Activity\\activityButton");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
            RefreshNew();
            // The window closes right after refreshing when the month card is not open.
            if (!MonthCardManager.Instance.IsCardOpen)
            {
                CloseWindow();
                return;
            }
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(HandleActivityEvent, "Activity");
            base.OnDestroy();
        }

        public void RefreshUI()//刷新活动按钮
        {
             _activedButtons.Clear();
            _activedActivities.Clear();
            // Buttons are hidden, not destroyed, so a model that leaves the time window keeps its
            // cached object for a later return.
            foreach (var btn in _buttons.Values)//屏蔽以前的按钮
            {
                btn.SetActive(false);
            }
            List<ActivityInfo> activities = EDActivityManager.Instance.GetInTimeActivity();//刷新按钮
            for (int i = 0; i < activities.Count; i++)
            {
                ActivityInfo activity = activities[i];
                GameObject btn = null;
                if (_buttons.ContainsKey(activity.ActivityModel))
                {
                    btn = _buttons [activity.ActivityModel];
                }
                else
                {
                    btn = GameObject.Instantiate(_buttonPrefab);
                    btn.transform.parent = _leftButtonParent;
                    btn.transform.localScale = Vector3.one;
                    btn.name = "btn" + activity.ResKeyName;
                    MMUIHelper.FindDeepChild<UILabel>(btn, "Label").text = activity.ActivityName;
                    _buttons.Add(activity.ActivityModel, btn);
                }
                btn.SetActive(true);

                // Buttons stack downward 80 units apart starting at 366, so the third button (i =
                // 2) sits at 206.
                btn.transform.localPosition = new Vector3(0,366f-80f*i,0);
                // btn and activity are declared inside the loop, so each handler captures its own
                // pair; the handler is reassigned on every refresh.
                UIEventListener.Get (btn).onClick = a => {
                    ChoosePage(btn,activity);
                };

                _activedButtons.Add(btn);
                _activedActivities.Add(activity);
            }

            // With no activity in time, no page is selected and any cached pages stay as they
            // were.
            if(_activedButtons.Count > 0 && _activedActivities.Count > 0)//刷新界面
            { 
                ChoosePage(_activedButtons[0], _activedActivities[0]);
            }
        }


        //处理按钮点击
        #region chooseButton
        void ChoosePage(GameObject btn,ActivityInfo activity)
        {
            //btn spriteName change
            for (int i = 0; i < _activedButtons.Count; i++)
            {
                // Matching is by name, which is "btn" plus ResKeyName, so the highlight tells
                // buttons apart only by ResKeyName.
                if(_activedButtons[i].name == btn.name)
                {
                    _activedButtons[i].GetComponent<UISprite>().spriteName = "4.6_button_2";
                    _activedButtons[i].GetComponent<UIButton>().normalSprite = "4.6_button_2";
                }
                else
                {
                    _activedButtons[i].GetComponent<UISprite>().spriteName = "4.6_button_1";
                    _activedButtons[i].GetComponent<UIButton>().normalSprite = "4.6_button_1";
                }
            }

            //隐藏其他界面
            foreach (var page in _cachedPages.Values)
            {
                // All cached pages are hidden first, so only the chosen one shows afterwards.
                page.gameObject.SetActive(false);
            }
            if (_cachedPages.ContainsKey(activity.ActivityModel)) // page prefab aready instantiate
            {
                _curOpenedPage = _cachedPages[activity.ActivityModel];
            }
            else // page prefab not instantiate
            {   
                // On the first visit the page resource is loaded, placed under the right panel at
                // the origin with unit scale, and its page component is cached by model.
                GameObject pageObj = GameObject.Instantiate(ResourcesGetHelper.GetResource(_pagesPath + "page_"+activity.ResKeyName));
                pageObj.transform.parent = _rightPage;
                pageObj.transform.localPosition = Vector3.zero;
                pageObj.transform.localScale = Vector3.one;
                pageObj.name = "page_"+activity.ResKeyName;
                _curOpenedPage = MMUIManager.Instance.GetBaseSecondPage(pageObj);
                _curOpenedPage.SetPagePanelLayer();
                _cachedPages.Add(activity.ActivityModel,_curOpenedPage);
            }
            _curOpenedPage.gameObject.SetActive(true);
            // Activity info is reapplied and the page refreshed on every selection, whether the
            // page was cached or new.
            _curOpenedPage.SetActivityInfo(activity);
            _curOpenedPage.RefreshUI();
        }

        #endregion

        //刷新按钮new标签
        #region newButton
        void RefreshNew()
        {
            for (int i = 0; i < _activedButtons.Count; i++)
            {
                ActivityInfo activity = _activedActivities[i];
                //判断活动ID是否被屏蔽
                _activedButtons[i].GetComponent<ActivityButtonUI>().SetNewState(NewLogicManager.Instance.NewFinishedActivityIds.Contains(activity.ActivityId));
                //增加五周挑战特殊判断,不再使用屏蔽活动ID的方法
                if (activity.ActivityModel == ActivityModel.每周福利)
                {
                    // Runs after the generic check, so for this model the weekly-task flag
                    // overrides the activity-id result.
                    _activedButtons[i].GetComponent<ActivityButtonUI>().SetNewState(NewLogicManager.Instance.HasNewWeeklyTask);
                }
            }
        }
        #endregion

        /// <summary>
        /// The optional GameObject parameter matches the click handler signature, so the method
        /// doubles as the close button's handler.
        /// </summary>
        private void CloseWindow(GameObject btn = null)// 关闭窗口
        {
            MMUIManager.Instance.CloseWindow("EDActivityPopup");
        }

        private void HandleNewLogic(string keyName)
        {
            if (keyName == "UpdateActivityNew")
            {
                RefreshNew();
            }
        }

        private void HandleActivityEvent(string keyName, Hashtable hash)
        {
            // Refreshes only the page being shown, and only while the window object is active.
            if (keyName == "RefreshActivityData" && _curOpenedPage != null && gameObject.activeSelf)
            {
                _curOpenedPage.RefreshUI();
            }
        }
    }

}
