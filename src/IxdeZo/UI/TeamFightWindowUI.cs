/*
 * Window subclass declaring three skill-button fields and one quit-button field.
 */
using UnityEngine;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class TeamFightWindowUI : FensaVel.UI.MMUIBaseWindow
    {
        BtnSkillUI btn_skill1;

        BtnSkillUI btn_skill2;

        BtnSkillUI btn_skill3;

        GameObject btn_quit;

    }

}
