/*
 * Fills one row of the battle report list from a GuildBattleLastReportLog. Awake caches eight
 * child widgets found by name, and InitColumn then writes the names, win and loss sprites, attack
 * or defence text, arrow direction, score and fight time. InitColumn reads those cached fields, so
 * it must run after Awake; GuildBattleReportPopupUI calls it from its scroll callback for each row
 * item.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
	public class GuildBattleReportDetailColumnUI : MonoBehaviour
	{
		private UILabel ENameLabel;

		private UILabel ONameLabel;

		private UISprite EResult;

		private UISprite OResult;

		private UILabel attackLabel;

		private UISprite Arrow;

		private UILabel TimeLabel;

		private UILabel ScoreLabel;

		public GuildBattleLastReportLog thisLog;


		private void Awake()
		{
			LoadContent();
		}

		private void LoadContent()
		{
            // Each name must match a child in the prefab exactly, including case; the arrow child
            // is looked up as lowercase "arrow".
            ENameLabel = MMUIHelper.FindDeepChild(base.gameObject, "EName").gameObject.GetComponent<UILabel>();
            ONameLabel = MMUIHelper.FindDeepChild(base.gameObject, "OName").gameObject.GetComponent<UILabel>();
            EResult = MMUIHelper.FindDeepChild(base.gameObject, "EResult").gameObject.GetComponent<UISprite>();
            OResult = MMUIHelper.FindDeepChild(base.gameObject, "OResult").gameObject.GetComponent<UISprite>();
            attackLabel = MMUIHelper.FindDeepChild(base.gameObject, "attackLabel").gameObject.GetComponent<UILabel>();
            Arrow = MMUIHelper.FindDeepChild(base.gameObject, "arrow").gameObject.GetComponent<UISprite>();
            TimeLabel = MMUIHelper.FindDeepChild(base.gameObject, "lastTimeLabel").gameObject.GetComponent<UILabel>();
            ScoreLabel = MMUIHelper.FindDeepChild(base.gameObject, "scoreLabel").gameObject.GetComponent<UILabel>();
        }

		public void InitColumn(GuildBattleLastReportLog log)
		{
			thisLog = log;
			ENameLabel.text = log.EnemyName;
			ONameLabel.text = log.OurName;

			// The same two sprite names are swapped between the branches, so one side always gets
			// the win sprite and the other the loss sprite.
			if (log.IsOurSuccess)
			{
				OResult.spriteName = "5.5_3_1";
				EResult.spriteName = "5.5_3_2";
			}
			else
			{
				OResult.spriteName = "5.5_3_2";
				EResult.spriteName = "5.5_3_1";
			}

			if (log.IsOurAttack)
			{
				//攻击
				attackLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_190", "[70FF6BFF]");
				// Attack turns the arrow -90 degrees about Z and defence +90, so the two cases
				// point opposite ways; both branches format the same text key and differ only in
				// the colour tag passed.
				Arrow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			}
			else
			{
				//防守
				attackLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_190", "[FF3E49FF]");
				Arrow.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			}

			ScoreLabel.text = log.GetScore.ToString();
			TimeLabel.text = TimeViewHelper.GetTimeString(log.FightTime);
		}
	}
}
