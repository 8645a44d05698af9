/*
 * Wraps a LuckyPackLog so it can be an item in a LoopScrollView.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI {
    public class RedPackLogData : LoopItemData {

        public LuckyPackLog packData;

        public RedPackLogData(LuckyPackLog data) {
            packData = data;
        }
    }
}
