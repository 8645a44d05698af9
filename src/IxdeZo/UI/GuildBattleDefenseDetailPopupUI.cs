/*
 * Shows one hero's defense setup, read from GuildBattleManager.TempPlayerBattleInfo: assist pets,
 * equipped genius items and skill slots 1 to 3. The player may upload their own setup while
 * preparing. On open, RefreshUI clears the three pet heads, fills them in order from the pets in
 * Assist state, rebuilds the genius row from Resources prefabs and inits the skill blocks. The
 * bottom area shows the upload button only for the player's own hero during preparing; otherwise
 * it shows a text label. LoadContent fills petBarList in Pet1, Pet2, Pet3 order, which RefreshUI
 * indexes by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GuildBattleDefenseDetailPopupUI : MMUIBaseWindow
    {
        private GameObject closeBtn;
        private GameObject geniusBar;
        private GameObject uploadSettingButton;
        private GameObject bottomIns;
        private GameObject pet1;
        private GameObject pet2;
        private GameObject pet3;
        private GameObject skill1;
        private GameObject skill2;
        private GameObject skill3;
        private UILabel titleLabel;
        /// <summary>
        /// Resources folder prefix; GenerateGenius appends a prefab name to it.
        /// </summary>
        private string path = "NewResource/Prefab/Common/";
        /// <summary>
        /// Position i holds the head for the i-th assist pet; the list has three entries after
        /// LoadContent.
        /// </summary>
        private List<GameObject> petBarList = new List<GameObject>();

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Paired with the RemoveListener for "Data" in OnDestroy.
            Register("Data");
            UIEventListener.Get(closeBtn).onClick = OnButtonClick;
            UIEventListener.Get(uploadSettingButton).onClick = OnButtonClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            closeBtn = MMUIHelper.FindDeepChild(gameObject, "closebtn").gameObject;
            geniusBar = MMUIHelper.FindDeepChild(gameObject, "geniusbg").gameObject;
            uploadSettingButton = MMUIHelper.FindDeepChild(gameObject, "UploadBtn").gameObject;
            bottomIns = MMUIHelper.FindDeepChild(gameObject, "insLabel").gameObject;
            pet1 = MMUIHelper.FindDeepChild(gameObject, "Pet1").gameObject;
            pet2 = MMUIHelper.FindDeepChild(gameObject, "Pet2").gameObject;
            pet3 = MMUIHelper.FindDeepChild(gameObject, "Pet3").gameObject;
            skill1 = MMUIHelper.FindDeepChild(gameObject, "skill1").gameObject;
            skill2 = MMUIHelper.FindDeepChild(gameObject, "skill2").gameObject;
            skill3 = MMUIHelper.FindDeepChild(gameObject, "skill3").gameObject;
            titleLabel = MMUIHelper.FindDeepChild(gameObject, "titleLabel").gameObject.GetComponent<UILabel>();

            petBarList.Add(pet1);
            petBarList.Add(pet2);
            petBarList.Add(pet3);
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {

        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }
            if (key == "UpdateTimer")
            {
            }
        }

        public void OnButtonClick(GameObject btn)
        {
            if (btn == closeBtn)
            {
                MMUIManager.Instance.CloseWindow("GuildBattleDefenseDetailPopup");
            }
            else if (btn == uploadSettingButton)
            {
                // Sends the player's current setup through the manager; this button is visible
                // only in the own-hero, preparing case.
                Singleton<GuildBattleManager>.Instance.UploadMyCurrentInfo();
            }
        }

        public void RefreshUI()
        {
            PvpHeroInfo info = Singleton<GuildBattleManager>.Instance.TempPlayerBattleInfo;
            // All three heads are reset to empty first, so heads from an earlier open do not
            // remain when there are fewer assist pets now.
            pet1.GetComponent<AccountPetHeadHelper>().Refresh(null);
            pet2.GetComponent<AccountPetHeadHelper>().Refresh(null);
            pet3.GetComponent<AccountPetHeadHelper>().Refresh(null);
            titleLabel.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_33", info.UserHeroName);
            List<PetInfo> petList = info.MyPetInfoList.FindAll(t => t.CurrentPetState == PetState.Assist);

            // Assumes at most three pets are in Assist state, since petBarList holds three heads.
            for (int i = 0; i < petList.Count; i++)
            {
                petBarList[i].GetComponent<AccountPetHeadHelper>().Refresh(petList[i]);
            }
            // Removes genius objects from earlier opens before the row is rebuilt.
            MMUIHelper.DestroyAllChildren(geniusBar.transform);
            // Only equipped items are placed, from x 55 in steps of 95 at y -60. For example,
            // three equipped items sit at 55, 150 and 245.
            float startX = 55f;
            foreach (var genius in info.GeniusList)
            {
                if (genius.IsEquiped == false)
                {
                    continue;
                }
                GameObject create = GenerateGenius(genius);
                create.transform.localPosition = new UnityEngine.Vector3(startX, -60, 0);
                startX += 95f;
            }
            // Slot indexes 1 to 3 are shown; index 0 is not used here.
            skill1.GetComponent<SkillBlockUI>().Init(info.SkillSlotInfo[1]);
            skill2.GetComponent<SkillBlockUI>().Init(info.SkillSlotInfo[2]);
            skill3.GetComponent<SkillBlockUI>().Init(info.SkillSlotInfo[3]);

            // Compares the shown hero with the current hero to decide if this is the player's own
            // setup.
            if (info.HeroUUID == User.Me.CurHero.HeroUUID)
            {
                if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Preparing)
                {
                    bottomIns.SetActive(false);
                    uploadSettingButton.SetActive(true);
                }
                else
                {
                    bottomIns.SetActive(true);
                    uploadSettingButton.SetActive(false);
                    bottomIns.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_34");
                }
            }
            else
            {
                bottomIns.SetActive(true);
                uploadSettingButton.SetActive(false);
                // Other players' setups show the same hero-name text as the title.
                bottomIns.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_33", info.UserHeroName);
            }
        }

        /// <summary>
        /// Picks the "emptyGenius" prefab for null and "commonInfoGenius" otherwise, though
        /// RefreshUI only passes equipped non-null items. The prefab is loaded and instantiated on
        /// every call. If the new object has a heroInfoGeniusItem it is refreshed, then it is
        /// parented under geniusBar at 0.9 scale. The caller sets its position.
        /// </summary>
        public UnityEngine.GameObject GenerateGenius(GeniusInfo genius)
        {
            string _path = string.Empty;

            if (genius == null)
            {
                _path = path + "emptyGenius";
            }
            else
            {
                _path = path + "commonInfoGenius";
            }

            var _prefab = Resources.Load(_path);

            UnityEngine.GameObject ret = UnityEngine.Object.Instantiate(_prefab) as UnityEngine.GameObject;

            if (ret.GetComponent<heroInfoGeniusItem>() != null)
            {
                ret.GetComponent<heroInfoGeniusItem>().RefreshUI(genius);
            }
            // Setting parent keeps the world position, so RefreshUI sets localPosition afterwards.
            ret.transform.parent = geniusBar.transform;

            ret.transform.localScale = new UnityEngine.Vector3(0.9f,0.9f,0.9f);
            return ret;
        }
    }

}
