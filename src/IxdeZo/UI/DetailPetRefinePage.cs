/*
 * Shows the four assist attribute slots of a pet for refining and plays the refine feedback. It
 * listens on MessageManager's "Data" channel from Awake until OnDestroy. On a "RefinePetAttribute"
 * message it hands each result to the slot item whose SlotID matches, then plays a crit effect
 * when any result refined more than once. The static TempAssistAttri holds the slots picked for
 * refining and is read by ItemPetRefinePage. It is emptied on SetPet, OnEnable and OnDisable, so a
 * selection never outlives a pet change or the page being hidden.
 */
using System.Collections;
using System.Collections.Generic;
using com.alriro.lib.core;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DetailPetRefinePage : BasePetDetailPage
    {
        GameObject PetAttri1;
        GameObject PetAttri2;
        GameObject PetAttri3;
        GameObject PetAttri4;

        public static List<int> TempAssistAttri = new List<int>();
        private Dictionary<int, GameObject> AttriDic = new Dictionary<int, GameObject>();

        Transform EffectTrans;
        public GameObject PetRefineCritEffect;

        /// <summary>
        /// Holds the spawned crit effects, so OnEnable and OnDisable can destroy any that are still
        /// alive.
        /// </summary>
        List<GameObject> ShowEffectList = new List<GameObject>();

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Messages that arrive while the page is inactive are ignored, so no effects play off
            // screen.
            if (!gameObject.activeSelf)
                return;
            if (key != "RefinePetAttribute")
                return;

            // The payload must be a List<PetAttributeResult> under "newValue". Any other type
            // casts to null and the message is dropped.
            var resultList = hash["newValue"] as List<PetAttributeResult>;
            if (resultList == null || resultList.Count == 0)
                return;

            for (int i = 0; i < resultList.Count; i++)
            {
                AttriDic[resultList[i].SlotID].GetComponent<PetAttriItemUI>().ShowEffect(resultList[i]);
            }

            ShowRefineCrit(resultList);
        }
        protected override void Awake()
        {
            base.Awake();
            Register("Data");
        }

        public override void SetPet(PetInfo pet)
        {
            TempAssistAttri.Clear();
            base.SetPet(pet);
        }

        private void OnDestroy()
        {
            Obsolete();
        }

        private void OnEnable()
        {
            TempAssistAttri.Clear();
            for (int i = 0; i < ShowEffectList.Count; i++)
            {
                GameObject.Destroy(ShowEffectList[i]);
            }

            ShowEffectList.Clear();
        }

        private void OnDisable()
        {
            TempAssistAttri.Clear();
            for (int i = 0; i < ShowEffectList.Count; i++)
            {
                GameObject.Destroy(ShowEffectList[i]);
            }

            ShowEffectList.Clear();
        }

        public override void LoadContent()
        {
            PetAttri1 = gameObject.FindDeepChild("PetAttri1").gameObject;
            PetAttri2 = gameObject.FindDeepChild("PetAttri2").gameObject;
            PetAttri3 = gameObject.FindDeepChild("PetAttri3").gameObject;
            PetAttri4 = gameObject.FindDeepChild("PetAttri4").gameObject;
            EffectTrans = transform;
            // Add throws on a duplicate key, so LoadContent is expected to run once per instance.
            AttriDic.Add(1, PetAttri1);
            AttriDic.Add(2, PetAttri2);
            AttriDic.Add(3, PetAttri3);
            AttriDic.Add(4, PetAttri4);
        }

        public override void RefreshUI()
        {
            #region 副属性

            // Slot keys 1..4 index both AttriDic and AssistAttriInfoSlot. Each item is drawn in
            // refine mode.
            for (int i = 1; i <= AttriDic.Count; i++)
            {
                AttriDic[i].GetComponent<PetAttriItemUI>().SetAttri(ThisPetInfo.AssistAttriInfoSlot[i], PageType.Refine);
            }

            #endregion
        }

        public void ShowRefineCrit(List<PetAttributeResult> theList)
        {
            // Starting at 1 means single refines never trigger the effect. For RefineNum values 1,
            // 3 and 2 the maximum is 3, and one effect shows 3.
            int CurMaxNum = 1;
            foreach (var value in theList)
            {
                if (value.RefineNum > CurMaxNum)
                {
                    CurMaxNum = value.RefineNum;
                }
            }

            if (CurMaxNum > 1)
            {
                StartCoroutine(GenerateEffect(CurMaxNum, true, 1));
            }
        }

        [Button]
        public void TestShowRefineCrit()
        {
            // Runs once with i = 1, giving one effect numbered 1, marked last and shown without
            // delay.
            for (int i = 1; i <= 1; i++)
            {
                StartCoroutine(GenerateEffect(i, i == 1, i));
            }
        }

        IEnumerator GenerateEffect(int num, bool isLast, int index)
        {
            // The delay grows by 0.4 s per index: index 1 waits 0 s and index 3 waits 0.8 s.
            yield return new WaitForSeconds(0.4f * (index - 1));
            var go = Object.Instantiate(PetRefineCritEffect);
            // Parented under this page so the effect lives in the page's UI. Scale is reset to one
            // after re-parenting.
            go.transform.parent = EffectTrans;
            go.transform.localScale = Vector3.one;
            go.GetComponent<PetRefineCritEffectUI>().AddWhenShowEnd(isLast);
            go.GetComponent<PetRefineCritEffectUI>().Show(num);
            ShowEffectList.Add(go);
        }
    }
}
