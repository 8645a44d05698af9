/*
 * Shows the four assist attribute slots of a pet for washing. When a "WashPetAttribute" message
 * arrives on MessageManager's "Data" channel, it plays a wash effect on the slots the message
 * names. The listener is added in Awake and removed in OnDestroy. The static TempAssistAttri holds
 * the slots picked for washing, is read by ItemPetWashPage, and is emptied on SetPet, OnEnable and
 * OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DetailPetWashPage : BasePetDetailPage
    {
        GameObject PetAttri1;
        GameObject PetAttri2;
        GameObject PetAttri3;
        GameObject PetAttri4;
        

        public static List<int> TempAssistAttri = new List<int>();
 
        private Dictionary<int, GameObject> AttriDic = new Dictionary<int, GameObject>();
        
        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Messages are ignored while the page is inactive.
            if (!gameObject.activeSelf)
                return;
            if (key != "WashPetAttribute")
                return;

            // Here the payload is a list of slot numbers, used directly as AttriDic keys 1..4; a
            // number outside that range would throw.
            var resultList = hash["newValue"] as List<int>;
            if (resultList == null || resultList.Count == 0)
                return;

            for (int i = 0; i < resultList.Count; i++)
            {
                AttriDic[resultList[i]].GetComponent<PetAttriItemUI>().ShowWashEffect();
            }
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
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
        }

        private void OnEnable()
        {
            TempAssistAttri.Clear();

        }

        private void OnDisable()
        {
            TempAssistAttri.Clear();
            
        }

        public override void LoadContent()
        {
            PetAttri1 = gameObject.FindDeepChild("PetAttri1").gameObject;
            PetAttri2 = gameObject.FindDeepChild("PetAttri2").gameObject;
            PetAttri3 = gameObject.FindDeepChild("PetAttri3").gameObject;
            PetAttri4 = gameObject.FindDeepChild("PetAttri4").gameObject;
            // Add throws on duplicate keys, so this expects a single LoadContent call per
            // instance.
            AttriDic.Add(1, PetAttri1);
            AttriDic.Add(2, PetAttri2);
            AttriDic.Add(3, PetAttri3);
            AttriDic.Add(4, PetAttri4);
        }

        public override void RefreshUI()
        {
            #region 副属性

            // Each slot item is drawn in wash mode from the pet's slot with the same key.
            for (var i = 1; i <= AttriDic.Count; i++)
            {
                AttriDic[i].GetComponent<PetAttriItemUI>().SetAttri(ThisPetInfo.AssistAttriInfoSlot[i], PageType.Wash);
            }

            #endregion
        }
    }
}
