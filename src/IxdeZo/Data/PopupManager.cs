/*
 * Turns game events and input into popups. Init subscribes EventHandler to MessageManager's "Data"
 * channel. For newly obtained items, EventHandler offers an equip or fashion swap prompt while a
 * melt or store window is open, and it shows a short popup when total power changes. Every frame,
 * Update closes a pop-up window when its mask is clicked. On Escape, it either hands exit to the
 * active Android SDK or asks for confirmation before quitting. The attribute-diff helpers compare
 * two attribute maps and return the change for each attribute.
 */
namespace IxdeZo.Data
{
    using IxdeZo.Data;
    using FensaVel.UI;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    /// <summary>
    /// 弹窗相关事件
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class PopupManager : MonoSingleton<PopupManager>
    {
        public bool IsListening { get; set; }

        private Camera uiCamera;

        private SLAttri[] SLAttriOrder = new SLAttri[]
        {
            SLAttri.HP,
            SLAttri.Hit,
            SLAttri.Dodge,
            SLAttri.AttackSpeed,
            SLAttri.Critical,
            SLAttri.Tenacity,
            SLAttri.PhyAttack,
            SLAttri.Armour,
            SLAttri.Arp,
            SLAttri.MagAttack,
            SLAttri.MagicRes,
            SLAttri.Mgp
        };

        /// <summary>
        /// The camera is looked up by the GameObject name "UICamera" on first use and then cached.
        /// Unity's overloaded == treats a destroyed camera as null, so the camera is found again
        /// after it is destroyed.
        /// </summary>
        private Camera UICamera
        {
            get
            {
                if (uiCamera == null)
                {
                    uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
                }
                return uiCamera;
            }
        }

        /// <summary>
        /// Subscribes EventHandler for the given event type; Init passes "Data".
        /// </summary>
        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Dispatches on key. The three checks are separate ifs, but the keys are distinct, so at
        /// most one branch does any work. The new item or list is read from hash["newValue"].
        /// </summary>
        public void EventHandler(string key, System.Collections.Hashtable hash)
        {
            if (key == "GetEquip")
            {
                //可能是装备右键获取装备,不用弹窗提示
                EquipInfo equip = hash["newValue"] as EquipInfo;
                // Only items flagged as new can lead to a prompt. Returning here leaves the whole
                // handler, which costs nothing because the key has already matched.
                if (equip.IsNew == false)
                {
                    return;
                }
                //首次获取挂机奖励装备.不用弹窗
                if (MMUIManager.Instance.IsWindowOpen("OfflineBonusPopup"))
                {
                    return;
                }

                var state = StageStateManager.Instance.CurStageState;
                //熔炼界面,商店
                if (MMUIManager.Instance.IsWindowOpen("MeltWindow") || MMUIManager.Instance.IsWindowOpen("StoreWindow"))
                {
                    // The action is passed as action_yes, so the change-equip window opens only if
                    // the player confirms. The slot is passed as a string.
                    System.Action action = () =>
                    {
                        MMUIManager.Instance.OpenWindow("ChangeEquipPopup", MMUIHelper.Hash("EquipPosition", equip.EquipPosition.ToString()));
                    };
                    MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_122"), "action_yes", action));
                }
            }
            if (key == "GetFashion")
            {
                //可能是商店光顾界面得到时装,不弹窗
                FashionInfo fashion = hash["newValue"] as FashionInfo;
                if (fashion.IsNew == false)
                {
                    return;
                }
                //首次获取挂机奖励装备.不用弹窗
                if (MMUIManager.Instance.IsWindowOpen("OfflineBonusPopup"))
                {
                    return;
                }
                var state = StageStateManager.Instance.CurStageState;
                // Fashion prompts are suppressed during boss and dungeon-boss challenges, a check
                // the equip branch does not make.
                if (state == StageState.ChallengeBoss || state == StageState.ChallengeDungeonBoss)
                {
                    return;
                }
                //光顾
                if (MMUIManager.Instance.IsWindowOpen("StoreWindow"))
                {
                    System.Action action = () =>
                    {
                        // FaPosition is passed as it is, while the equip branch converts its
                        // position to a string.
                        MMUIManager.Instance.OpenWindow("ChangeFashionPopup", MMUIHelper.Hash("FashionPosition", fashion.FaPosition));
                    };
                    MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_TEXT_CS_392"), "action_yes", action));
                }
            }
            if (key == "TotalPowerChange")
            {
                List<string> changeList = hash["newValue"] as List<string>;
                // Nothing is shown for a missing or empty list, or while LoadingPopup is open. In
                // those cases the changes are dropped, not queued.
                if (changeList != null && changeList.Count > 0)
                {
                    if (MMUIManager.Instance.IsWindowOpen("LoadingPopup"))
                    {
                    }
                    else
                    {
                        MMUIManager.Instance.OpenWindow("ShortPopUpWindow", MMUIHelper.Hash("MessageList", changeList, "PowerChange", true));
                    }
                }
            }
        }

        public void Init()
        {
            Register("Data");
        }

        private void OnDestroy()
        {
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                // The ray goes from the UI camera through the cursor using 3D physics, so only 3D
                // colliders can be hit, and only the nearest hit is examined.
                Ray ray = this.UICamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // A click on an object named "mask" closes its parent window only if that
                    // window is a pop-up, allows space-close and is ready for the guider. Any
                    // other window stays open.
                    if (hit.collider.gameObject.name == "mask")
                    {
                        var window = hit.collider.gameObject.GetComponentInParent<MMUIBaseWindow>();
                        if (window != null && window.WindowInfo.WindowType == UIWindowType.PopUp
                               && window.WindowInfo.EnableSpaceClose && window.IsReadyForGuider)
                        {
                            MMUIManager.Instance.CloseWindow(window.WindowInfo.WindowKeyName);
                        }
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The SDK checks run in order. QuickSDK takes over only when its channel has its
                // own exit dialog; otherwise the confirmation below is shown. LinYou, Sanxiang and
                // BrateZo handle exit themselves without a prompt.
                if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.QuickSDK && quicksdk.QuickSDK.getInstance().isChannelHasExitDialog())
                {
                    quicksdk.QuickSDK.getInstance().exit();
                }
                else if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.LinYou)
                {
                    LinYouSDKBrige.ExitGame();
                }
                else if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.Sanxiang)
                {
                    SanxiangSDK.ExitApp();
                }
                else if (MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.BrateZo)
                {
                    BrateZoSDKBrige.ExitGame();
                }
                else
                {
                    // Runs only if the player confirms. It logs the logout when the game has
                    // started, ends play tracking, reports the role exit with hero and district
                    // details, then quits. It reads User.Me.CurHero and
                    // DistrictManager.CurDistrict every time, so both must be set by then.
                    Action action = () =>
                    {
                        if (GameManager.IsGameStart)
                        {
                            // 离线
                            IxviVexDataLog.LogLoginOff(2, 0);
                        }
                        IxviVexBrige.OnEndPlay();
                        EwanBrige.ExitRole(User.Me.CurHero.HeroUUID, User.Me.CurHero.RoleName, DistrictManager.CurDistrict.DisId.ToString(), DistrictManager.CurDistrict.DisName, User.Me.CurHero.RoleLevel);
                        Application.Quit();
                    };
                    MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_121"), "action_yes", action));
                }
            }
        }

        #region Hotfix

        /// <summary>
        /// Walks the old map. An attribute missing from cur is recorded with its old, positive
        /// value, and a drop of at least 1 is recorded as the negative difference. For example, HP
        /// going from 100 to 98.5 gives -1.5, while a fall from 100 to 99.5 is ignored.
        /// </summary>
        private Dictionary<SLAttri, float> GetLoweredAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var dic = new Dictionary<SLAttri, float>();
            foreach (var item in last)
            {
                var atr = item.Key;
                var val = item.Value;
                if (!cur.ContainsKey(atr))
                {
                    dic.Add(atr, val);
                }
                if ((cur.ContainsKey(atr) && cur[atr] < val) && (val - cur[atr] >= 1f))
                {
                    dic.Add(atr, cur[atr] - val);
                }
            }
            return dic;
        }

        /// <summary>
        /// Mirrors the lowered list but walks cur. New attributes record their full value, and
        /// rises of at least 1 record the positive difference; for example, Hit going from 20 to 23
        /// gives 3.
        /// </summary>
        private Dictionary<SLAttri, float> GetRisedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var dic = new Dictionary<SLAttri, float>();
            foreach (var item in cur)
            {
                var atr = item.Key;
                var val = item.Value;
                if (!last.ContainsKey(atr))
                {
                    dic.Add(atr, val);
                }
                if (last.ContainsKey(atr) && val - last[atr] >= 1f)
                {
                    dic.Add(atr, val - last[atr]);
                }
            }
            return dic;
        }

        /// <summary>
        /// Appends risen entries to the lowered ones. Dictionary.Add throws on a duplicate key, but
        /// no key can land in both lists: a key missing from cur only goes into the lowered list, a
        /// key missing from last only into the risen list, and one value cannot both fall and rise.
        /// A removed attribute keeps its positive old value.
        /// </summary>
        private Dictionary<SLAttri, float> GetChangedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var dic = GetLoweredAttriList(last, cur);
            var dic1 = GetRisedAttriList(last, cur);
            foreach (var item in dic1)
            {
                dic.Add(item.Key, item.Value);
            }
            return dic;
        }

        #endregion Hotfix
    }
}
