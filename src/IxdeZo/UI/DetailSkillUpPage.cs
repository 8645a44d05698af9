/*
 * Shows the pet's first skill: its star count, name, type, effect text and icon. When a
 * "PetSkillUp" message arrives on MessageManager's "Data" channel while the page is active, it
 * plays a star-up effect on the stars. The listener lives from Awake to OnDestroy.
 */
using System.Collections;
using com.alriro.lib.core;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DetailSkillUpPage : BasePetDetailPage
    {
        GameObject PetSkillIcon;
        private PetStarHelper stars;

        UILabel label_skillName;
        UILabel label_skillType;
        UILabel label_skillEffect;
        public GameObject starUpEffect;

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (!gameObject.activeSelf)
                return;
            if(key != "PetSkillUp")
                return;

            StarUp();
        }
        protected override void Awake()
        {
            base.Awake();
            Register("Data");
        }

        private void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
        }

        public override void LoadContent()
        {
            PetSkillIcon = gameObject.FindDeepChild("PetSkillIcon").gameObject;
            label_skillName = gameObject.FindDeepChild<UILabel>("label_skillName");
            label_skillType = gameObject.FindDeepChild<UILabel>("label_skillType");
            label_skillEffect = gameObject.FindDeepChild<UILabel>("label_skillEffect");
            // The stars helper is found under the skill icon, and StarUp later parents its effects
            // to it.
            stars = PetSkillIcon.FindDeepChild<PetStarHelper>("stars");
        }

        public override void RefreshUI()
        {
            // Only PetSkillList[0] is read, so the pet needs at least one skill. CurrentStar is
            // cast to int for CreateStar.
            stars.CreateStar((int)ThisPetInfo.PetSkillList[0].CurrentStar);
            label_skillName.text = ThisPetInfo.PetSkillList[0].LocalName;
            label_skillType.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_207", ThisPetInfo.PetSkillList[0].LocalType);
            label_skillEffect.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_211", ThisPetInfo.PetSkillList[0].LocalDes);
            PetSkillIcon.GetComponent<UISprite>().spriteName = PetUIUtil.GetPetSkillName(ThisPetInfo);
        }

        [Button]
        private void StarUp()
        {
            // Each call spawns a new effect that is not tracked here. Local position zero and
            // scale one are set after re-parenting, so the effect sits centred on the stars at
            // normal size.
            GameObject go = GameObject.Instantiate(starUpEffect);
            go.transform.parent = stars.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
        }
    }
}
