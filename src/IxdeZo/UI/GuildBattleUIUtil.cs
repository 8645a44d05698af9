/*
 * Translates a building's BuildingID into display data: a sprite name for the intact and the
 * destroyed state, a bonus text and a description text. Each helper reads only BuildingID, checks
 * IDs 1 to 10 in turn and returns string.Empty for any other value. The two sprite helpers share
 * each middle number and differ only in the _a or _b suffix. For bonus and description text, ID n
 * and ID n+5 give the same result, e.g. IDs 1 and 6 both give JG_7 with 3.
 */
using IxdeZo.Data;
using FensaVel.UI;
using XLua;

namespace IxdeZo.UI
{
	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
	public class GuildBattleUIUtil
	{
		/// <summary>
		/// The middle number in the sprite name is not the ID itself, e.g. ID 1 maps to 11_4 and ID
		/// 7 to 11_1.
		/// </summary>
		public static string GetCommonSpriteName(BuildingDetailInfo info)
		{
			if (info.BuildingID == 1)
			{
				return "5.8.1_11_4_a";
			}

			if (info.BuildingID == 2)
			{
				return "5.8.1_11_2_a";
			}

			if (info.BuildingID == 3)
			{
				return "5.8.1_11_8_a";
			}

			if (info.BuildingID == 4)
			{
				return "5.8.1_11_6_a";
			}

			if (info.BuildingID == 5)
			{
				return "5.8.1_11_10_a";
			}

			if (info.BuildingID == 6)
			{
				return "5.8.1_11_3_a";
			}

			if (info.BuildingID == 7)
			{
				return "5.8.1_11_1_a";
			}

			if (info.BuildingID == 8)
			{
				return "5.8.1_11_7_a";
			}

			if (info.BuildingID == 9)
			{
				return "5.8.1_11_5_a";
			}

			if (info.BuildingID == 10)
			{
				return "5.8.1_11_9_a";
			}

			// An ID of 0, a negative ID or one above 10 falls through to here.
			return string.Empty;
		}

		/// <summary>
		/// Uses the same number per ID as GetCommonSpriteName with _b in place of _a, so changing
		/// one table means changing the other.
		/// </summary>
		public static string GetDestroyedSpriteName(BuildingDetailInfo info)
		{
			if (info.BuildingID == 1)
			{
				return "5.8.1_11_4_b";
			}

			if (info.BuildingID == 2)
			{
				return "5.8.1_11_2_b";
			}

			if (info.BuildingID == 3)
			{
				return "5.8.1_11_8_b";
			}

			if (info.BuildingID == 4)
			{
				return "5.8.1_11_6_b";
			}

			if (info.BuildingID == 5)
			{
				return "5.8.1_11_10_b";
			}

			if (info.BuildingID == 6)
			{
				return "5.8.1_11_3_b";
			}

			if (info.BuildingID == 7)
			{
				return "5.8.1_11_1_b";
			}

			if (info.BuildingID == 8)
			{
				return "5.8.1_11_7_b";
			}

			if (info.BuildingID == 9)
			{
				return "5.8.1_11_5_b";
			}

			if (info.BuildingID == 10)
			{
				return "5.8.1_11_9_b";
			}

			return string.Empty;
		}

		/// <summary>
		/// Alternates between two format keys with arguments 3, 5 or 7; e.g. ID 3 yields JG_7
		/// formatted with 5, and ID 5 yields JG_8 with 7.
		/// </summary>
		public static string GetBonusString(BuildingDetailInfo info)
		{
			if (info.BuildingID == 1)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_7", 3);
			}

			if (info.BuildingID == 2)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 3);
			}

			if (info.BuildingID == 3)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_7", 5);
			}

			if (info.BuildingID == 4)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 5);
			}

			if (info.BuildingID == 5)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 7);
			}

			if (info.BuildingID == 6)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_7", 3);
			}

			if (info.BuildingID == 7)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 3);
			}

			if (info.BuildingID == 8)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_7", 5);
			}

			if (info.BuildingID == 9)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 5);
			}

			if (info.BuildingID == 10)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_8", 7);
			}

			return string.Empty;
		}

		/// <summary>
		/// Takes no format arguments; IDs 3 and 4, and likewise 8 and 9, share JG_11.
		/// </summary>
		public static string GetBuildInsString(BuildingDetailInfo info)
		{
			if (info.BuildingID == 1)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_9");
			}

			if (info.BuildingID == 2)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_10");
			}

			if (info.BuildingID == 3)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_11");
			}

			if (info.BuildingID == 4)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_11");
			}

			if (info.BuildingID == 5)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_12");
			}

			if (info.BuildingID == 6)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_9");
			}

			if (info.BuildingID == 7)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_10");
			}

			if (info.BuildingID == 8)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_11");
			}

			if (info.BuildingID == 9)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_11");
			}

			if (info.BuildingID == 10)
			{
				return LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_12");
			}

			return string.Empty;
		}
	}
}
