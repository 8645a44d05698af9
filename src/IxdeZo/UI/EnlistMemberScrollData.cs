/*
 * Wraps one guild member as a loop-scroll list item, plus an isSelect flag that starts false.
 */
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class EnlistMemberScrollData : LoopItemData
    {
        public GuildMemberInfo memberInfo;
        public bool isSelect;
        public EnlistMemberScrollData(GuildMemberInfo data)
        {
            memberInfo = data;
        }
    }
}
