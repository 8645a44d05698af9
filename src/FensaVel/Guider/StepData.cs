/*
 * Runs one step of a guider tutorial. StepData is the serialized record, and StepInfo is the
 * runtime step built from it. Start stores the end callback and clears and raises the guider
 * panel. It may also grant a skill, then loads the step prefab onto the panel. The buttons named
 * by the step get End as a click handler. Buttons outside the prefab are moved onto the panel and
 * remembered with their old parent. End puts them back, clears the panel and reports to the
 * callback. Event-trigger guiders wait for a polled IGuiderLogic before they hook the buttons.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.Skill;
using FensaVel.UI;

namespace FensaVel.Guider
{
    [System.Serializable]
    public class StepData
    {
        public int StepId;           // 步骤ID
        /// <summary>
        /// Read by StepInfo, which splits this text on commas into separate names.
        /// </summary>
        public string ButtonNames;    // 点击按钮类型(多个可按','隔开)
        public string PrefabPath;     // 预制体路径
        public int StepIdInGuider;   // 步骤序号
    }

    public class StepInfo
    {
        /// <summary>
        /// Maps each hooked button to its original parent, or to null when it stays in place; End
        /// uses it to unhook and restore.
        /// </summary>
        private Dictionary<GameObject, Transform> cachedParentDic = new Dictionary<GameObject, Transform>();

        public StepInfo(StepData data)
        {
            StepId = data.StepId;
            PrefabPath = data.PrefabPath;
            StepIdInGuider = data.StepIdInGuider;
            // "a,b" gives two names, and an empty string gives one empty name.
            ButtonNames = data.ButtonNames.Split(',');
        }

        //步骤id
        public int StepId { get; private set; }

        //按钮名
        public string[] ButtonNames { get; private set; }
        //预制体路径
        public string PrefabPath { get; private set; }

        //步骤id
        public int StepIdInGuider { get; private set; }

        //引导结束后回掉
        public StepEndDelegate OnEnd { get; private set; }

        /// <summary>
        /// Must be set before Start, because Run and IsButtonInside read its GType.
        /// </summary>
        public BaseGuider BelongedGuider { get; set; }

        //开始新手引导
        public void Start(StepEndDelegate onStepEnd)
        {
            OnEnd = onStepEnd;
            // Prepare must come first: it empties the panel that Run then fills with the new
            // prefab.
            Prepare();
            Run();
        }

        //准备工作
        void Prepare()
        {
            // Entries are added with Add, which throws on a repeated key, so the last step's map
            // has to be emptied.
            cachedParentDic.Clear();

            GuiderManager.Instance.GuiderPanel.gameObject.SetActive(true);
            MMUIHelper.DestroyAllChildren(GuiderManager.Instance.GuiderPanel);
            HandleSpecialPrepare();
            // Puts the guider panel 15 above the highest sort order in use, so it draws over every
            // open window.
            GuiderManager.Instance.GuiderPanel.GetComponent<UIPanel>().sortingOrder = MMUIManager.Instance.GetMaxUISortOrder() + 15;
        }

        //引导开始
        void Run()
        {
            // PrefabPath is relative to "NewResource/Prefab/Guider/" in Resources.
            Transform stepBg = (GameObject.Instantiate(Resources.Load("NewResource/Prefab/Guider/" + PrefabPath)) as GameObject).transform;
            stepBg.SetParent(GuiderManager.Instance.GuiderPanel);
            stepBg.transform.localPosition = Vector3.zero;
            stepBg.transform.localRotation = Quaternion.identity;
            stepBg.transform.localScale = Vector3.one;

            if (stepBg.GetComponent<UIAdjust>() != null)
            {
                stepBg.GetComponent<UIAdjust>().Adjust();
            }

            // Event-trigger guiders wait until the polled logic reports ready before they hook
            // buttons; other types hook them straight away.
            if (BelongedGuider.GType == GuiderType.EventTrigger)
            {
                Action onReady = delegate ()
                {
                    HandleButtonEvent(stepBg);
                };

                GuiderPolling polling = new GameObject().AddComponent<GuiderPolling>();

                // Only the first button name is used to find the logic; no logic is found if that
                // object is absent or inactive.
                string nameTmp = ButtonNames[0];
                // GameObject.Find returns only active objects, so an inactive button leaves logic
                // null and the step never hooks its buttons.
                GameObject btn = GameObject.Find(nameTmp);
                IGuiderLogic logic = btn != null ? btn.GetComponentInParent<IGuiderLogic>() : null;
                if (logic != null)
                {
                    polling.StartPolling(logic, onReady);
                }
                else
                {
                    Debug.Log("在该步骤对应的按钮逻辑中未找到IGuiderLogic");
                }
            }
            else
            {
                HandleButtonEvent(stepBg);
            }
        }

        private void HandleButtonEvent(Transform stepBg)
        {
            // The hookup runs through TimeHelper's delay instead of immediately.
            TimeHelper.StartDelayAction(() =>
            {
                for (int i = 0; i < ButtonNames.Length; i++)
                {
                    // ButtonNames must not lead to the same object twice, since a second Add of
                    // the same key throws.
                    string nameTmp = ButtonNames[i];
                    GameObject navigateTarget = GameObject.Find(nameTmp);
                    if (navigateTarget == null)
                    {
                        Debug.LogError("教程按钮未找到！---------------------------");
                        continue;
                    }
                    // Every found button ends the step, so clicking any one of them finishes it.
                    UIEventListener.Get(navigateTarget).onClick += End;
                    // Buttons outside the step prefab are moved under the guider panel, so they
                    // show above it, and their parent is kept for End.
                    if (!IsButtonInside(stepBg, navigateTarget))
                    {
                        cachedParentDic.Add(navigateTarget, navigateTarget.transform.parent);
                        navigateTarget.transform.SetParent(GuiderManager.Instance.GuiderPanel);

                        // The off-then-on toggle runs the object's disable and enable logic under
                        // its new parent.
                        navigateTarget.SetActive(false);
                        navigateTarget.SetActive(true);
                    }
                    else
                    {
                        // A null parent marks a button that was not moved, so End only unhooks it.
                        cachedParentDic.Add(navigateTarget, null);
                    }
                }
            }, 1);
        }

        //引导结束回调
        void End(GameObject button)
        {
            if (cachedParentDic.Count > 0)
            {
                foreach (KeyValuePair<GameObject, Transform> item in cachedParentDic)
                {
                    //临时变量，避免作为参数发生问题
                    GameObject obj = item.Key;
                    // Unhooks End from every button the step hooked, so later clicks no longer
                    // reach this step.
                    UIEventListener.Get(obj).onClick -= End;
                    // Only moved buttons are put back and toggled again; those marked with null
                    // stay where they are.
                    if (item.Value != null)
                    {
                        obj.transform.SetParent(item.Value);
                        obj.SetActive(false);
                        obj.SetActive(true);
                    }
                }
            }

            MMUIHelper.DestroyAllChildren(GuiderManager.Instance.GuiderPanel);

            if (OnEnd != null)
            {
                // Hands this step back so the caller can move on.
                OnEnd(this);
            }
        }

        /// <summary>
        /// Steps 17, 18 and 19 copy the hero's first, second and third skill and give it to the
        /// hero. They equip it in slot 1, 2 or 3 and zero its cooldown, so it can be used at once.
        /// The skill list needs enough entries, and the role data must hold the skill, or these
        /// lines throw.
        /// </summary>
        void HandleSpecialPrepare()
        {
            switch (StepId)
            {
                case 1:

                    break;
                case 17://技能玻璃试炼步骤
                    List<SkillInfo> skills1 = SkillManager.Instance.GetHeroAllSkillList(User.Me.CurHero.HeroType);
                    SkillInfo initSkill1 = skills1[0].GetCopy();
                    User.Me.CurHero.GainSkill(initSkill1);
                    User.Me.CurHero.EquipSkill(1, initSkill1);
                    RoleSkillData curRoleSkill1 = RoleDataManager.Me.Skills.Find(rsData => { return rsData.SkillBaseData.SkillID == initSkill1.Id; });
                    curRoleSkill1.SkillCDRemain = 0;
                    break;
                case 18:
                    List<SkillInfo> skills2 = SkillManager.Instance.GetHeroAllSkillList(User.Me.CurHero.HeroType);
                    SkillInfo initSkill2 = skills2[1].GetCopy();
                    User.Me.CurHero.GainSkill(initSkill2);
                    User.Me.CurHero.EquipSkill(2, initSkill2);
                    RoleSkillData curRoleSkill2 = RoleDataManager.Me.Skills.Find(rsData => { return rsData.SkillBaseData.SkillID == initSkill2.Id; });
                    curRoleSkill2.SkillCDRemain = 0;
                    break;
                case 19:
                    List<SkillInfo> skills3 = SkillManager.Instance.GetHeroAllSkillList(User.Me.CurHero.HeroType);
                    SkillInfo initSkill3 = skills3[2].GetCopy();
                    User.Me.CurHero.GainSkill(initSkill3);
                    User.Me.CurHero.EquipSkill(3, initSkill3);
                    RoleSkillData curRoleSkill3 = RoleDataManager.Me.Skills.Find(rsData => { return rsData.SkillBaseData.SkillID == initSkill3.Id; });
                    curRoleSkill3.SkillCDRemain = 0;
                    break;
            }
        }

        /// <summary>
        /// Soft guiders always count their buttons as inside, so their buttons are never moved. For
        /// other guiders, a button counts as inside when a child with its name exists under the
        /// step prefab.
        /// </summary>
        private bool IsButtonInside(Transform bg, GameObject button)
        {
            //对话这种 说明逻辑需要在OnEnd中 不能异步
            if (BelongedGuider.GType == GuiderType.Soft) return true;
            Transform buttonTmp = MMUIHelper.FindDeepChild(bg.gameObject, button.name);
            return buttonTmp != null;
        }
    }
}
