/*
 * Shows the hero's totems in a fixed set of item widgets assigned in the inspector and refreshes
 * them each time the popup opens; the close button only closes the window.
 */
using IxdeZo.Data;
using FensaVel.UI;
using System.Collections;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class AdvCheckTotemPopupUI : MMUIBaseWindow
    {

        [SerializeField]
        private TotemItemUI[] _totemItems;
        private GameObject _btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            _btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(_btn_close).onClick = Close;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            Refresh();
        }

        private void Close(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("AdvCheckTotemPopup");
        }

        private void Refresh()
        {
            // Widget i shows MyTotemInfo[i], so the hero's totem list needs at least as many
            // entries as there are widgets.
            for (int i = 0; i < _totemItems.Length; ++i)
            {
                _totemItems[i].SetTotemInfo(User.Me.CurHero.MyTotemInfo[i]);
            }
        }
    }
}
