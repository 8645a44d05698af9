/*
 * Shows another player's profile from a PvpSimpleInfo: text fields, verification and rebirth
 * badges, guild, genius slots, pet heads with one pet model, and a hero model dressed in its
 * fashion. OnWindowOpen reads "Hero", "GeniusList" and "InfoType" from the hash and sets which of
 * the friend-request and blacklist buttons show. It then calls RefreshUI and RefreshModels. Hero
 * and pet models are instantiated on first use, cached in model_heroes and PetsModelDic, and
 * toggled active on later opens. Clicking a pet head swaps the shown pet model, and the blacklist
 * button adds the player to the chat blacklist unless they are already on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;
using IxdeZo.Fashion;
using Fjj;

namespace IxdeZo.UI
{
    public class CommonHeroInfoPopup : MMUIBaseWindow
    {
        /// <summary>
        /// Parent for the genius slot objects; RefreshGenius empties and refills it on every
        /// refresh.
        /// </summary>
        Transform geniusInfo;
        private GameObject geniusPrefab;

        GameObject btn_close;
        protected UILabel label_name;
        protected UILabel label_level;
        protected UILabel label_heroType;
        protected UILabel label_power;
        protected UISprite headIcon;
        protected UISprite headFrame;
        protected UILabel label_privilege;
        UILabel label_curStage;
        UILabel label_pvpInfo;
        UILabel label_bonusScore;

        UISprite userTypeIcon;
        UILabel label_userType;
        UISprite rebornIcon;
        UILabel label_reborn;

        protected GameObject privilege;
        Transform petBg;

        UISprite guild_spri;
        UILabel label_guildName;
        GameObject btn_apply;
        GameObject btn_black;

        AccountPetHeadHelper Pet1;
        AccountPetHeadHelper Pet2;
        AccountPetHeadHelper Pet3;
        /// <summary>
        /// Pet heads keyed 1 to 3; RefreshUI indexes them with the slot keys of CurrentPetSlot.
        /// </summary>
        Dictionary<int, AccountPetHeadHelper> Pets = new Dictionary<int, AccountPetHeadHelper>();

        DragModel DragHeroModel;
        Transform heroBg;
      
        PvpSimpleInfo thisHeroInfo;

        /// <summary>
        /// Pet models by PetID, created on first show and reused afterwards; ChoosePetModel leaves
        /// only the requested one active.
        /// </summary>
        Dictionary<int, GameObject> PetsModelDic = new Dictionary<int, GameObject>();
        /// <summary>
        /// One hero model per HeroType, created on first show; RefreshModels keeps only the current
        /// type's model active.
        /// </summary>
        Dictionary<HeroType, GameObject> model_heroes = new Dictionary<HeroType, GameObject>();
        /// <summary>
        /// Resources folder prefix for the two genius slot prefabs.
        /// </summary>
        string path = "NewResource/Prefab/Common/";

        Dictionary<int, GeniusInfo> thisGeniusList = new Dictionary<int, GeniusInfo>();

        /// <summary>
        /// Genius slot n is placed at x = (n - 1) × distance + startX, e.g. slot 3 at 2 × 95.2 −
        /// 237 = −46.6.
        /// </summary>
        private float startX = -237f;
        private float distance = 95.2f;

        /// <summary>
        /// Uses the buttons and pet heads found in LoadContent, so it must run after LoadContent;
        /// every pet head shares the ChoosePetHead handler.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_black).onClick = SetOneBlack;
            UIEventListener.Get(btn_apply).onClick = delegate(GameObject go)
            {
                // Only the UUID is filled in on the request info.
                FriendInfo info = new FriendInfo();
                info.UUID = thisHeroInfo.HeroUUID;
                Singleton<FriendsManager>.Instance.SendFriendRequest(info);
            };

            foreach (KeyValuePair<int, AccountPetHeadHelper> a in Pets)
            {
                UIEventListener.Get(a.Value.gameObject).onClick = ChoosePetHead;
            }
        }

        public override void LoadContent()
        {
            geniusInfo = MMUIHelper.FindDeepChild(gameObject, "geniusInfo");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_black = MMUIHelper.FindDeepChild(gameObject, "btn_black").gameObject;

            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_pvpInfo = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_pvpInfo");
            label_curStage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curStage");
            label_bonusScore = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonusScore");
            label_heroType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroType");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
            label_privilege = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_privilege");
            privilege = MMUIHelper.FindDeepChild(gameObject, "privilege").gameObject;

            userTypeIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "userTypeIcon");
            // The userType and reborn labels are searched under their icons, so those icons must
            // be found first.
            label_userType = MMUIHelper.FindDeepChild<UILabel>(userTypeIcon.gameObject, "label_userType");
            rebornIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "rebornIcon");
            label_reborn = MMUIHelper.FindDeepChild<UILabel>(rebornIcon.gameObject, "label_reborn");

            petBg = MMUIHelper.FindDeepChild(gameObject, "petBg");
            btn_apply = MMUIHelper.FindDeepChild(gameObject, "btn_apply").gameObject;

            guild_spri = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guild_spri");
            label_guildName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildName");

            DragHeroModel = MMUIHelper.FindDeepChild<DragModel>(gameObject, "HeroModelBg");

            heroBg = MMUIHelper.FindDeepChild(gameObject, "heroBg");

            Pet1 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet1");
            Pet2 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet2");
            Pet3 = MMUIHelper.FindDeepChild<AccountPetHeadHelper>(gameObject, "Pet3");
            Pets.Add(1, Pet1);
            Pets.Add(2, Pet2);
            Pets.Add(3, Pet3);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Missing keys keep the hero and genius list from the previous open; RefreshUI and
            // RefreshModels read thisHeroInfo, so the first open needs "Hero".
            if (hash.ContainsKey("Hero"))
            {
                thisHeroInfo = hash["Hero"] as PvpSimpleInfo;
            }

            if (hash.ContainsKey("GeniusList"))
            {
                thisGeniusList = hash["GeniusList"] as Dictionary<int, GeniusInfo>;
            }

            // Without an InfoType entry, the buttons keep their state from the previous open.
            if (hash.ContainsKey("InfoType"))
            {
                // The value is parsed from its string form, so both an int and a numeric string
                // are accepted.
                int infoType = int.Parse(hash["InfoType"].ToString());
                // Type 0 shows neither action button.
                if (infoType == 0)
                {
                    btn_apply.gameObject.SetActive(false);
                    btn_black.gameObject.SetActive(false);
                }
                else if (infoType == 1)
                {
                    // Type 1 hides blacklisting and shows a centred friend request only when the
                    // player is not in FriendsList.
                    btn_black.gameObject.SetActive(false);
                    FriendInfo friend = Singleton<FriendsManager>.Instance.FriendsList.Find(t =>
                        {
                            return t.UUID == thisHeroInfo.HeroUUID;
                        });
                    if (friend == null)
                    {
                        btn_apply.SetActive(true);
                    }
                    else
                    {
                        btn_apply.SetActive(false);
                    }
                    btn_apply.transform.localPosition = new Vector3(0, -737, 0);
                }
                else
                {
                    // Any other type shows both buttons side by side, 100 units either side of
                    // centre.
                    btn_apply.gameObject.SetActive(true);
                    btn_black.gameObject.SetActive(true);
                    btn_apply.transform.localPosition = new Vector3(100, -737, 0);
                    btn_black.transform.localPosition = new Vector3(-100, -737, 0);
                }
            }
            RefreshUI();
            RefreshModels();
        }

        /// <summary>
        /// Walks every HeroType so that the current type's model is shown and every other cached
        /// model is hidden.
        /// </summary>
        void RefreshModels()
        {
            HeroType t = thisHeroInfo.HeroType;
            foreach (HeroType ht in System.Enum.GetValues(typeof(HeroType)))
            {
                SelectModel(ht, t == ht);
            }
        }

        /// <summary>
        /// Shows or hides the model for one hero type, creating it under heroBg the first time it
        /// is shown.
        /// </summary>
        void SelectModel(HeroType h_type, bool isShow)
        {
            if (isShow)
            {
                if (model_heroes.ContainsKey(h_type))
                {
                    model_heroes[h_type].SetActive(true);
                }
                else
                {
                    // The new model is scaled to 330, lowered and pushed back, and turned 180
                    // degrees about Y under heroBg.
                    GameObject go = ModelShowHelper.CreateHeroShowModel(h_type);
                    go.transform.SetParent(heroBg);
                    go.transform.localScale = new Vector3(330, 330, 330);
                    go.transform.localPosition = new Vector3(0, -166f, -323f);
                    go.transform.localRotation = Quaternion.Euler(0, -180, 0);
           
                    model_heroes.Add(h_type, go);
                }

                // New or cached, the shown model is handed to DragHeroModel and re-dressed from
                // thisHeroInfo, so opening the popup for another player of the same type updates
                // the outfit.
                DragHeroModel.DragedModel = model_heroes[h_type];
                FashionCptData fashionData = Singleton<FashionManager>.Instance.GetFashionCptData(thisHeroInfo);
                model_heroes[h_type].GetComponent<FashionCpt>().SetFashion(fashionData, 0);
            }
            else
            {
                if (model_heroes.ContainsKey(h_type))
                {
                    model_heroes[h_type].SetActive(false);
                }
            }
        }

        public void RefreshUI()
        {
            label_heroType.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_99"), ": ", HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType, thisHeroInfo.TotalLevel)); //职业 
            label_power.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ": ", thisHeroInfo.FightPower); //战力
            label_name.text = thisHeroInfo.UserHeroName;
            label_level.text = "Lv." + thisHeroInfo.CurLevel.ToString();

            // Find returns null when no stage matches CurMaxStage, and the label is then left
            // empty.
            var curStage = Singleton<StageManager>.Instance.StageInfoList.Find(t => { return t.ID == (int)thisHeroInfo.CurMaxStage; });
            label_curStage.text = curStage != null ? curStage.LocalName : string.Empty;
            label_pvpInfo.text = thisHeroInfo.CurrentPvpRank.ToString();
            label_bonusScore.text = thisHeroInfo.BonusScore.ToString();
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(thisHeroInfo.HeroType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(thisHeroInfo.FrameID);
            label_privilege.text = "VIP" + thisHeroInfo.Privilege;
            privilege.SetActive(thisHeroInfo.Privilege > 0);        //隐藏特权图标 
           
            #region 二次认证
            // CardType 0 hides the badge; otherwise the sprite name is built from the type, e.g.
            // ding_10_2, and type 1 gets LOCAL_TEXT_CS_92 while any other nonzero type gets
            // LOCAL_TEXT_CS_93.
            if (thisHeroInfo.CardType == 0)
                userTypeIcon.gameObject.SetActive(false);
            else
            {
                userTypeIcon.gameObject.SetActive(true);
                userTypeIcon.spriteName = "ding_10_" + thisHeroInfo.CardType;
                userTypeIcon.GetComponent<UIButton>().normalSprite = "ding_10_" + thisHeroInfo.CardType;         //已实名认证-未成年1, 已实名认证-成年2
                userTypeIcon.GetComponent<ButtonTips>().SetTips(thisHeroInfo.CardType == 1 ? LocalizationHelper.FormatString("LOCAL_TEXT_CS_92") : LocalizationHelper.FormatString("LOCAL_TEXT_CS_93"));
                label_userType.text = thisHeroInfo.CardType == 1 ? LocalizationHelper.FormatString("LOCAL_TEXT_CS_92") : LocalizationHelper.FormatString("LOCAL_TEXT_CS_93");

            }
            #endregion

            #region 转生标识
            // A rebirth level of 0 or below hides the badge; a positive level picks sprite ding_8_
            // plus the level, e.g. ding_8_3, and puts the level into the tip and label text.
            if (thisHeroInfo.RebornLevel <= 0)
                rebornIcon.gameObject.SetActive(false);
            else
            {
                rebornIcon.gameObject.SetActive(true);
                rebornIcon.spriteName = "ding_8_" + thisHeroInfo.RebornLevel;
                rebornIcon.GetComponent<UIButton>().normalSprite = "ding_8_" + thisHeroInfo.RebornLevel;
                rebornIcon.GetComponent<ButtonTips>().SetTips(LocalizationHelper.FormatString("LOCAL_TEXT_CS_94", thisHeroInfo.RebornLevel.ToString()));
                label_reborn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_94", thisHeroInfo.RebornLevel.ToString());
            }
         
            #endregion

            RefreshGenius();

            // All three heads are cleared first, so slots the player has not filled show empty.
            foreach (KeyValuePair<int, AccountPetHeadHelper> a in Pets)
            {
                a.Value.Refresh(null);
            }

            Dictionary<int, PetInfo> pinfos = thisHeroInfo.CurrentPetSlot;
            // Relies on CurrentPetSlot being keyed from 1 up to its count, with each key also a
            // key of Pets.
            for (int i = 1; i <= pinfos.Count; i++)
            {
                Pets[i].Refresh(pinfos[i]);
            }

            // Every cached pet model is hidden; the next loop shows only the first filled slot the
            // dictionary yields, so no pet model stays shown when every slot is empty.
            foreach (KeyValuePair<int, GameObject> km in PetsModelDic)
            {
                km.Value.SetActive(false);
            }

            foreach (KeyValuePair<int, PetInfo> p in pinfos)
            {
                if (p.Value != null)
                {
                    ChoosePetHead(Pets[p.Key].gameObject);
                    break;
                }
            }

            #region 显示帮派
            // The guild badge sprite is named from the guild icon id; outside a guild the badge is
            // hidden.
            if (thisHeroInfo.MySimpleGuildData.IsInGuild)
            {
                guild_spri.gameObject.SetActive(true);
                guild_spri.spriteName = "5.8_tb_" + thisHeroInfo.MySimpleGuildData.GuildIconID;
                label_guildName.text = thisHeroInfo.MySimpleGuildData.GuildName;
            }
            else
            {
                guild_spri.gameObject.SetActive(false);
            }
            #endregion


        }

        /// <summary>
        /// Rebuilds the genius slots from thisGeniusList, placing each one by its key rather than
        /// by its order in the dictionary.
        /// </summary>
        public void RefreshGenius()
        {
            MMUIHelper.DestroyAllChildren(geniusInfo);
            foreach (KeyValuePair<int, GeniusInfo> a in thisGeniusList)
            {
                GameObject genius = GenerateGenius(a.Value);
                genius.transform.localPosition = new Vector3((a.Key - 1) * distance + startX, 0, 0);
            }
        }

        /// <summary>
        /// Click handler for the pet heads, also called from RefreshUI. A head with no pet is
        /// ignored; otherwise that head becomes the only highlighted one, and its model is shown
        /// with the material for the pet's ColorType.
        /// </summary>
        public void ChoosePetHead(GameObject btn)
        {
            PetInfo petInfo = btn.GetComponent<AccountPetHeadHelper>().thisPet;
            if (petInfo != null)
            {
                foreach (KeyValuePair<int, AccountPetHeadHelper> a in Pets)
                {
                    a.Value.ChooseThis(false);
                }
                btn.GetComponent<AccountPetHeadHelper>().ChooseThis(true);
                GameObject go = ChoosePetModel(petInfo);
                go.GetComponent<PetMaterialCpt>().SetMaterial((int)petInfo.ColorType);
            }
        }

        /// <summary>
        /// Hides every cached pet model, shows the requested one and turns it by move type: −161
        /// degrees about Y for flying pets and 160 for the rest, applied on every call whether the
        /// model is cached or new.
        /// </summary>
        public GameObject ChoosePetModel(PetInfo pet)
        {
            foreach (KeyValuePair<int, GameObject> km in PetsModelDic)
            {
                km.Value.SetActive(false);
            }
            GameObject go = ShowPet(pet);
            if (pet.PetMoveType == PetMoveType.Fly)
            {
                go.transform.localEulerAngles = new Vector3(0, -161, 0);
            }
            else
            {
                go.transform.localEulerAngles = new Vector3(0, 160, 0);
            }

            return go;
        }

        /// <summary>
        /// Activates the cached model for the PetID, or loads the prefab PetModel\p plus the id,
        /// e.g. PetModel\p12 for id 12, and caches it.
        /// </summary>
        GameObject ShowPet(PetInfo thisPet)
        {
            if (PetsModelDic.ContainsKey(thisPet.PetID) && PetsModelDic[thisPet.PetID] != null)
            {
                PetsModelDic[thisPet.PetID].SetActive(true);
            }
            else
            {
                string petModelPath = "PetModel\\p" + thisPet.PetID;
                GameObject go = GameObject.Instantiate(FensaVel.ResourcesGetHelper.GetResource(petModelPath)) as GameObject;
                MMUIHelper.SetLayer(go, 5);
                go.transform.SetParent(petBg.transform);

                // Flying pets sit higher and nearer at scale 250; other pets sit lower and farther
                // back at scale 200.
                if (thisPet.PetMoveType == PetMoveType.Fly)
                {
                    go.transform.localPosition = new Vector3(7, -21, -82);
                    go.transform.localScale = new Vector3(250, 250, 250);
                }
                else
                {
                    go.transform.localPosition = new Vector3(-225, -252, -537);
                    go.transform.localScale = new Vector3(200, 200, 200);
                
                }
                PetsModelDic.Add(thisPet.PetID, go);
            }
            return PetsModelDic[thisPet.PetID];
        }

        /// <summary>
        /// Picks the emptyGenius prefab for a null entry and commonInfoGenius otherwise; when the
        /// prefab carries heroInfoGeniusItem, that component is filled with the entry, which may be
        /// null.
        /// </summary>
        public GameObject GenerateGenius(GeniusInfo genius)
        {
            string path_in = string.Empty;
            if (genius == null)
            {
                path_in = path + "emptyGenius";
            }
            else
            {
                path_in = path + "commonInfoGenius";
            }
            GameObject geniusItem = (GameObject)GameObject.Instantiate(Resources.Load(path_in));

            if (geniusItem.GetComponent<heroInfoGeniusItem>() != null)
            {
                geniusItem.GetComponent<heroInfoGeniusItem>().RefreshUI(genius);
            }

            // The scale is set after parenting, so the 0.85 applies relative to geniusInfo; the
            // caller sets the localPosition.
            geniusItem.transform.parent = geniusInfo;
            geniusItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            return geniusItem;
        }

        /// <summary>
        /// Closes through the window manager by window name, unlike ChooseRewardPopup, which only
        /// deactivates itself.
        /// </summary>
        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("CommonHeroInfoPopup");                 
        }

        /// <summary>
        /// Compares HeroUUID against the chat blacklist; a match shows LOCAL_TEXT_CS_523 and adds
        /// nothing, otherwise the player is added with their name and hero type and
        /// LOCAL_TEXT_CS_524 is shown.
        /// </summary>
        public void SetOneBlack(GameObject btn)
        {
            string blackUserUUID = thisHeroInfo.HeroUUID;
            foreach (BannedUserInfo one in Singleton<ChatRoomDataManager>.Instance.MyBlackList)
            {
                if (one.HeroUUID == blackUserUUID)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_523"));
                    return;
                }
            }

            Singleton<ChatRoomDataManager>.Instance.AddToBlackList(blackUserUUID, thisHeroInfo.UserHeroName, thisHeroInfo.HeroType);
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_524"));
        }
    }
}
