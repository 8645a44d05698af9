/*
 * One assist-attribute slot, identified by AttriSlotId, used on both the wash page and the refine
 * page. SetAttri stores the attribute and page, reads isChosen from that page's static
 * TempAssistAttri collection, sets isUnlock from whether the attribute is non-null, then redraws.
 * ChooseBtn toggles the slot's membership in the same collection, broadcasts a
 * "Data"/"SelectAttri" event and redraws. ShowEffect and ShowWashEffect only play feedback and
 * change no data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using IxdeZo.Data;
using System.Linq;

namespace IxdeZo.UI
{
    /// <summary>
    /// 天赋属性控制器
    /// </summary>
    public class PetAttriItemUI : MonoBehaviour
    {
        /// <summary>
        /// isChosen mirrors whether AttriSlotId is in the current page's TempAssistAttri; isUnlock
        /// is true exactly when the attribute passed to SetAttri was non-null.
        /// </summary>
        private bool isChosen = false;
        private bool isUnlock = false;
 
        /// <summary>
        /// This id is the key stored in TempAssistAttri, so two slots sharing an id on one page
        /// would show and toggle as one selection.
        /// </summary>
        public int AttriSlotId = 0;
        public GameObject WashEffect;
        private GameObject ActiveAttri;
        private UILabel label_lock;//解锁条件
        private UISprite fullFill;//经验进度
        private UILabel label_fill;//等级
        private GameObject btn_choose;
        private GameObject outer;
        private PetAssistAttriInfo thisPetAttriInfo;
        private PetInfo AttriParent;
        /// <summary>
        /// This decides which static selection ChooseBtn edits; on any page other than Wash or
        /// Refine, choosing changes only the local flag.
        /// </summary>
        private PageType CurrentPage;
        private GameObject label_up;
        
        
        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_choose).onClick = ChooseBtn;     
        }


        void LoadContent()
        {            
            ActiveAttri = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "ActiveAttri").gameObject;
            label_lock = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_lock");
            fullFill = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "fullFill");
            label_fill = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            btn_choose = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_choose").gameObject;
            outer = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "outer").gameObject;
            label_up = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "label_up").gameObject;
        }

        public void SetAttri(PetAssistAttriInfo pet,PageType page)
        {
            thisPetAttriInfo = pet;
            CurrentPage = page;
            if (page == PageType.Wash)
            {
                if (UI.DetailPetWashPage.TempAssistAttri.Contains(AttriSlotId))
                {
                    isChosen = true;
                }                    
                else
                {
                    isChosen = false;
                }                    
            }
            else if (page == PageType.Refine)
            {
                if (UI.DetailPetRefinePage.TempAssistAttri.Contains(AttriSlotId))
                {
                    isChosen = true;
                }
                else
                {
                    isChosen = false;
                }     
            }
            else
            {
                // On other pages a slot never starts out chosen.
                isChosen = false;
            }
            if (pet != null)
            {                
                isUnlock = true;//是否已经解锁
            }
            else
            {
                isUnlock = false;
            }              
            RefreshUI();
        }

        public void RefreshUI()
        {
            label_lock.gameObject.SetActive(!isUnlock);
            ActiveAttri.SetActive(isUnlock);
            // A locked slot shows only the lock label. Returning here also keeps the code below
            // from reading a null thisPetAttriInfo.
            if (isUnlock == false)//如果状态为未解锁
            {                
                return;
            }
            btn_choose.GetComponent<UISprite>().spriteName = isChosen ? "5.7_5_2" : "5.7_5_1";
            // normalSprite is set as well, so the button returns to the same look after hover or
            // press.
            btn_choose.GetComponent<UIButton>().normalSprite = isChosen ? "5.7_5_2" : "5.7_5_1";
            // -1 means no further refine level: the bar is full and shows the localized max text
            // with the "5.7_tiao_2_4" sprite.
            if (thisPetAttriInfo.NextAttriRefineNum == -1)
            {
                fullFill.fillAmount = 1f;                
                label_fill.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_4");
                fullFill.spriteName = "5.7_tiao_2_4";
            }
            else
            {
                fullFill.spriteName = "5.7_tiao_2_2";
                // This is the base refine amount for the current level, clamped to 0 when
                // GetRefineNum returns zero or less.
                int basicRefine = PetManager.Instance.GetRefineNum((int)thisPetAttriInfo.Level, thisPetAttriInfo.thisParent) <= 0 ? 0 : PetManager.Instance.GetRefineNum((int)thisPetAttriInfo.Level, thisPetAttriInfo.thisParent);
                int deltaNum = (int)thisPetAttriInfo.CurrentRefineValue - basicRefine;
                // Example: base 100, CurrentRefineValue 130, NextLevelNum 60 gives deltaNum 30 and
                // fill 0.5. The * 1f forces float division, which integer division would truncate.
                fullFill.fillAmount = deltaNum * 1f / (int)thisPetAttriInfo.NextLevelNum;
                // The label shows the raw current value over NextAttriRefineNum, not the delta
                // used for the bar.
                label_fill.text = string.Format("{0}/{1}", thisPetAttriInfo.CurrentRefineValue.ToString(), thisPetAttriInfo.NextAttriRefineNum.ToString());
            }
            ActiveAttri.GetComponent<UILabel>().text = thisPetAttriInfo.LocalDes;
            ActiveAttri.GetComponent<UILabel>().color = PetUIUtil.GetPetAttriColor(thisPetAttriInfo);
        }        

        /// <summary>
        /// 选择按钮
        /// </summary>
        /// <param name="btn"></param>
        public void ChooseBtn(GameObject btn)
        {
            if (isChosen)//如果已选中
            {
                isChosen = false;
                if (CurrentPage == PageType.Wash)
                {
                    if (UI.DetailPetWashPage.TempAssistAttri.Contains(AttriSlotId))
                    {
                        UI.DetailPetWashPage.TempAssistAttri.Remove(AttriSlotId);
                    }
                }
                else if (CurrentPage == PageType.Refine)
                {
                    if (UI.DetailPetRefinePage.TempAssistAttri.Contains(AttriSlotId))
                    {
                        UI.DetailPetRefinePage.TempAssistAttri.Remove(AttriSlotId);
                    }
                }

            }
            else
            {
                if (CurrentPage == PageType.Wash)
                {
                    UI.DetailPetWashPage.TempAssistAttri.Add(AttriSlotId);
                }
                else if (CurrentPage == PageType.Refine)
                {
                    UI.DetailPetRefinePage.TempAssistAttri.Add(AttriSlotId);
                }
                isChosen = true;
            }            
            // The event is cast on every toggle, whatever the page, so listeners can recount the
            // selection.
            MessageManager.Instance.CastEvent("Data", "SelectAttri");
            RefreshUI();
        }

        /// <summary>
        /// 展示强化动画
        /// </summary>
        /// <param name="result"></param>
        public void ShowEffect(PetAttributeResult result)
        {
            // Only a level-up flashes the outer frame; the "+N" label below animates on every
            // call. ResetToBeginning restarts a tween that is still playing.
            if ((bool)result.IsLevelUp)//如果升级了
            {
                TweenAlpha curtw = outer.GetComponent<TweenAlpha>();
                curtw.ResetToBeginning();
                curtw.PlayForward();
            }
            label_up.GetComponent<UILabel>().text = "+" + result.RefineNum.ToString();
            label_up.GetComponent<TweenAlpha>().ResetToBeginning();
            label_up.GetComponent<TweenAlpha>().PlayForward();
        }

        /// <summary>
        /// 洗练特效
        /// </summary>
        public void ShowWashEffect()
        {
            // Each call spawns a new instance under this slot at a fixed local offset (160, -119),
            // and nothing here destroys it. Reparenting keeps world scale, so localScale is reset
            // to keep the prefab's own size.
            GameObject wash = GameObject.Instantiate(WashEffect) as GameObject;
            wash.transform.parent = transform;
            wash.transform.localPosition = new Vector3(160, -119, 0);
            wash.transform.localScale = Vector3.one;
        }
    }
}
