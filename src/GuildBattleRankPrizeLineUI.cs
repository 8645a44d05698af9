/*
 * Attaches to a GameObject but does nothing, since Start and Update are empty.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

public class GuildBattleRankPrizeLineUI : MonoBehaviour
{
	public GuildBattleRankPrizeLineUI()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
