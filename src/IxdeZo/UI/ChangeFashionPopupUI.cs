// First-commit code opens this popup (PopupManager's offer of a new fashion, with "FashionPosition") and no file held it:
// the fashion worn at that position beside the newest one in the bag for it, which btn_wear puts on.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ChangeFashionPopupUI : MMUIBaseWindow
    {
        /// <summary>
        /// The bag fashion that OnWindowOpen picked for the position. The wear button reads it
        /// later, and it is null when no candidate exists.
        /// </summary>
        private FashionInfo newFashion;

        private UILabel label_curName;
        private UILabel label_newName;
        private GameObject btn_wear;
        private GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_curName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_curName");
            label_newName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_newName");
            btn_wear = MMUIHelper.FindDeepChild(gameObject, "btn_wear").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_wear).onClick = (GameObject button) =>
            {
                // This wears the fashion chosen at the last opening. The button only shows when
                // that fashion is non-null.
                User.Me.CurHero.WearFashion(newFashion);
                MMUIManager.Instance.CloseWindow("ChangeFashionPopup");
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("ChangeFashionPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Unlike the equipment popup, which parses a string, this unboxes "FashionPosition"
            // directly, so the opener must pass the position value itself and not its name.
            FashionPos pos = (FashionPos)hash["FashionPosition"];
            FashionInfo curFashion = User.Me.CurHero.BodyFashionList[pos];
            label_curName.text = curFashion != null ? curFashion.LocalName : string.Empty;
            // FindLast takes the last match in bag order, with no comparison of worth. Matching
            // skips fashions already worn and fashions that do not suit the current hero.
            newFashion = User.Me.CurHero.BagFashionList.FindLast(t => t.FaPosition == pos && !t.IsEquiped && t.MatchCurHero);
            label_newName.text = newFashion != null ? newFashion.LocalName : string.Empty;
            // With no candidate, the wear button hides and the new-fashion label stays blank.
            btn_wear.SetActive(newFashion != null);
        }
    }
}
