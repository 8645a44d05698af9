/*
 * Declares a popup window type with no members of its own.
 */
using UnityEngine;
using IxdeZo.Data;
using XLua;

namespace IxdeZo.UI
{
    public class CommonChestDetailPopup : FensaVel.UI.MMUIBaseWindow
    {
    }
}
