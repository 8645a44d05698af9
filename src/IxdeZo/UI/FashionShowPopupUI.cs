/*
 * Shows a popup for a single fashion item, with its icon, texts, percentage bonuses and a
 * draggable 3D model of the current hero wearing it. OnWindowOpen takes the FashionInfo from the
 * open hashtable and passes it to SetFashionInfo, which stores it and runs RefreshUI. RefreshUI
 * updates the models first, then the labels, and rebuilds the bonus list last. Hero models are
 * created on first use, cached per HeroType, and shown or hidden so that only the current hero's
 * type is active. LoadContent has to find the child widgets before any refresh can run.
 */
using FensaVel.UI;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class FashionShowPopupUI : MMUIBaseWindow
    {
        private GameObject btn_close;
        private GameObject btn_changeFashion;

        private UISprite EquipDetailBg;
        private UILabel label_fashionDes;
        private UILabel label_fashionPos;
        private UILabel label_fashionName;
        private UILabel label_matchType;
        private UILabel label_bonus;

        private UISprite fashionIcon;
        private Transform bonusList;

        private Wellavia.DragModel DragHeroModel;
        private Transform heroBg;

        /// <summary>
        /// Local position of the first bonus label inside bonusList; each later label moves 180
        /// units further along x.
        /// </summary>
        private Vector3 _startPos = new Vector3(-207, -69, 0);

        /// <summary>
        /// Set in the inspector and cloned once for each bonus entry.
        /// </summary>
        [SerializeField]
        private UILabel bonusLabelPrefab;


        /// <summary>
        /// Set only by SetFashionInfo and read by every refresh step, so it must be assigned before
        /// RefreshUI runs.
        /// </summary>
        private FashionInfo thisFashionInfo;

        /// <summary>
        /// Looks up the named child widgets once, so the refresh methods can use the cached
        /// references without searching the hierarchy again.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            EquipDetailBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "EquipDetailBg");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_changeFashion = MMUIHelper.FindDeepChild(gameObject, "btn_changeFashion").gameObject;
            fashionIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "fashionIcon");
            label_fashionDes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_fashionPos = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fPos");
            label_fashionName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "fashionName");
            label_matchType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_matchType");
            label_bonus = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");
            bonusList = MMUIHelper.FindDeepChild(gameObject, "bonusList");
            // The drag component sits on "HeroModelBg", while the models themselves are parented
            // under heroBg.
            DragHeroModel = MMUIHelper.FindDeepChild<Wellavia.DragModel>(gameObject, "HeroModelBg");
            heroBg = MMUIHelper.FindDeepChild(gameObject, "heroBg");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                Singleton<MMUIManager>.Instance.CloseWindow("FashionShowPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Callers must put a FashionInfo under "FashionInfo". A missing key or a value of
            // another type gives null here, and the refresh then reads members of that null.
            var tempFashion = hash["FashionInfo"] as FashionInfo;
            SetFashionInfo(tempFashion);
        }

        private void RefreshUI()
        {
            var thisHero = User.Me.CurHero;
            RefreshModels();
            fashionIcon.spriteName = EquipUIUtil.GetFashionSpriteName(thisFashionInfo);
            label_matchType.text = HeroUIUtil.GetMatchTypeDes(thisFashionInfo.MatchedType);
            label_fashionName.text = thisFashionInfo.LocalName;
            label_fashionDes.text = thisFashionInfo.LocalDes;
            label_fashionPos.text = EquipUIUtil.GetFashionPosString(thisFashionInfo);

            SetBonusLabel();
        }


        private void RefreshModels()
        {
            // Every HeroType value is visited, so any cached model whose type is not the current
            // hero's gets hidden.
            HeroType h_type = User.Me.CurHero.HeroType;
            foreach (HeroType type in System.Enum.GetValues(typeof(HeroType)))
            {
                SelectModel(type, h_type == type);
            }
        }

        /// <summary>
        /// Model cache keyed by hero type. Entries are added the first time a type is shown and are
        /// reused after that; this class never removes them.
        /// </summary>
        private Dictionary<HeroType, GameObject> model_heroes = new Dictionary<HeroType, GameObject>();

        private void SelectModel(HeroType h_type, bool isShow)
        {
            if (isShow)
            {
                if (model_heroes.ContainsKey(h_type))
                {
                    model_heroes[h_type].SetActive(true);
                }
                else
                {
                    // On the first showing of this type, the model is built and placed under
                    // heroBg with a fixed scale and position, turned 180 degrees about Y.
                    GameObject go = ModelShowHelper.CreateHeroShowModel(h_type);
                    go.transform.SetParent(heroBg);
                    go.transform.localScale = new Vector3(330, 330, 330);
                    go.transform.localPosition = new Vector3(0, -166, -323);
                    go.transform.localRotation = Quaternion.Euler(0, -180, 0);

                    model_heroes.Add(h_type, go);
                }

                // Points dragging at the model that is now shown.
                DragHeroModel.DragedModel = model_heroes[h_type];

                // The fashion data is applied on every showing, including when the model comes
                // from the cache. Its bodyID is overwritten with the hero's UpgradeLevel before it
                // is passed on.
                var fashCpdata = Singleton<FashionManager>.Instance.GetFashionCptData(User.Me.CurHero, thisFashionInfo);
                fashCpdata.bodyID = User.Me.CurHero.UpgradeLevel;
                model_heroes[h_type].GetComponent<Fashion.FashionCpt>().SetFashion(fashCpdata);
            }
            else
            {
                // A type that was never shown has no model, so there is nothing to hide.
                if (model_heroes.ContainsKey(h_type))
                {
                    model_heroes[h_type].SetActive(false);
                }
            }
        }

        private void SetBonusLabel()
        {
            // Clears the labels from the previous refresh so that repeated refreshes do not stack
            // duplicates.
            MMUIHelper.DestroyAllChildren(bonusList);
            int count = 0;
            foreach (var item in thisFashionInfo.BonusDic)
            {
                var curLabel = MonoBehaviour.Instantiate(bonusLabelPrefab);
                curLabel.transform.SetParent(bonusList);
                curLabel.transform.localScale = Vector3.one;
                // For example, count 0 gives (-207,-69,0) and count 2 gives (153,-69,0).
                curLabel.transform.localPosition = _startPos + count * new Vector3(180, 0, 0);
                // The text is the attribute string, then "+", then the value as a whole percent,
                // so 0.15 shows "15%".
                curLabel.text = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(item.Key), "+", string.Format("{0:0%}", item.Value));

                ++count;
            }
        }

        /// <summary>
        /// Public entry point, also usable while the popup is open to switch fashions. It replaces
        /// the stored fashion and redraws everything.
        /// </summary>
        public void SetFashionInfo(FashionInfo fashion)
        {
            thisFashionInfo = fashion;

            RefreshUI();
        }
    }
}
