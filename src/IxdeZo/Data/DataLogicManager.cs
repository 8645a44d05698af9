/*
 * Builds the role data lists a battle needs, one method per kind of participant, reading from the
 * stage, monster, guild, world boss, dungeon, PVP and secret stage managers. Each method returns
 * the selected objects as IRoleData, and the hero comes from User.Me.CurHero. Ordinary stage
 * monsters get a random model, effect group and scale as they are collected, and stage bosses get
 * a boss scale. Coin and exp monsters are built from the stage's MonId1 with fixed model names.
 */
using System.Collections.Generic;

namespace IxdeZo.Data
{
	public class DataLogicManager : Singleton<DataLogicManager>,IRoleHeroDataLogic,IRoleMonsterDataLogic
	{
        /// <summary>
        /// GetSomeMonsterIRoleData reuses this list and returns it directly, so a later call clears
        /// and refills a list a caller may still hold; GetBossIRoleData uses bossRoleDataList the
        /// same way.
        /// </summary>
        private List<IxdeZo.DataInterface.IRoleData> mRoleDataList = new List<IxdeZo.DataInterface.IRoleData>();
        private List<IxdeZo.DataInterface.IRoleData> bossRoleDataList = new List<DataInterface.IRoleData>();
        private List<IxdeZo.DataInterface.IRoleData> dungeonBossRoleDataList = new List<DataInterface.IRoleData>();
		
		
		public IxdeZo.DataInterface.IRoleData GetHeroIRoleData()
		{
			return User.Me.CurHero;
		}


		public List<IxdeZo.DataInterface.IRoleData> GetFriendIRoleData()
		{
			return new List<IxdeZo.DataInterface.IRoleData>(){(IxdeZo.DataInterface.IRoleData)SecretStageManager.Instance.CurrentTeamMate};
		}

		/// <summary>
		/// Gets the some monster IR ole data.
		/// </summary>
		/// <returns>The some monster IR ole data.</returns>
		public List<IxdeZo.DataInterface.IRoleData> GetSomeMonsterIRoleData()
		{
			mRoleDataList.Clear();
			var monsters = StageManager.Instance.CurrentStage.GetSomeMonsters();
			// The two indices come from separate GetGroupIndex calls and are shared by every
			// monster in this batch.
			var modelGroupIndex = MonsterManager.Instance.GetGroupIndex(); //modelGroup id
			var effectGroupIndex = MonsterManager.Instance.GetGroupIndex(); //effectGroup id
			foreach (var item in monsters)
			{
				mRoleDataList.Add((IxdeZo.DataInterface.IRoleData)item);
				item.SetRandomModelName(modelGroupIndex, effectGroupIndex);
				item.SetRandomScale();
			}
			return mRoleDataList;
		}

		/// <summary>
		/// Gets the coin monster IR ole data.
		/// </summary>
		/// <returns>The coin monster IR ole data.</returns>
		public List<IxdeZo.DataInterface.IRoleData> GetCoinMonsterIRoleData()
		{
			// The template is looked up by the stage's MonId1 and given the stage's MonLevel.
			// GoldMonsterRatio is truncated to an int for the first ratio argument (2.7 becomes
			// 2), and the second argument is 1.
			var monInfo = MonsterManager.Instance.MonsterList.Find(m => m.ID == StageManager.Instance.CurrentStage.MonId1).GetCopy();
			monInfo.SetLevel(StageManager.Instance.CurrentStage.MonLevel);
			monInfo.SetRatio((int)UniData.Instance.GoldMonsterRatio,1);
			monInfo.SetModelName("Monster_TB_Coin");
			return new List<IxdeZo.DataInterface.IRoleData>(){(IxdeZo.DataInterface.IRoleData)monInfo};
		}

		/// <summary>
		/// Gets the exp monster IR ole data.
		/// </summary>
		/// <returns>The exp monster IR ole data.</returns>
		public List<IxdeZo.DataInterface.IRoleData> GetExpMonsterIRoleData()
		{
			var monInfo = MonsterManager.Instance.MonsterList.Find(m => m.ID == StageManager.Instance.CurrentStage.MonId1).GetCopy();
			monInfo.SetLevel(StageManager.Instance.CurrentStage.MonLevel);
			// Mirrors the coin monster with the ratio arguments swapped: 1 comes first and the
			// truncated ExpMonsterRatio second.
			monInfo.SetRatio(1,(int)UniData.Instance.ExpMonsterRatio);
			monInfo.SetModelName("Monster_TB_Exp");
			return new List<IxdeZo.DataInterface.IRoleData>(){(IxdeZo.DataInterface.IRoleData)monInfo};
		}

		/// <summary>
		/// Gets the guild boss IR ole data.
		/// </summary>
		/// <returns>The guild boss IR ole data.</returns>
		public List<IxdeZo.DataInterface.IRoleData> GetGuildBossIRoleData()
		{
            return new List<IxdeZo.DataInterface.IRoleData>() { (IxdeZo.DataInterface.IRoleData)GuildDataManager.Instance.CurSelectGuildBoss.GetGuildBoss() };
		}

		/// <summary>
		/// Gets the world boss IR ole data.
		/// </summary>
		/// <returns>The world boss IR ole data.</returns>
		public List<IxdeZo.DataInterface.IRoleData> GetWorldBossIRoleData()
		{
			var worldBoss = WorldBossManager.Instance.CurSelectWorldBoss.GetWorldBoss();
			return new List<IxdeZo.DataInterface.IRoleData>() { (IxdeZo.DataInterface.IRoleData)worldBoss };
		}

        /// <summary>
        /// Gets the boss IR ole data.
        /// </summary>
        /// <returns>The boss IR ole data.</returns>
        public List<IxdeZo.DataInterface.IRoleData> GetBossIRoleData()
        {
            bossRoleDataList.Clear();
			var bossList = StageManager.Instance.CurrentStage.GetBoss();
			foreach (var item in bossList)
			{
                bossRoleDataList.Add((IxdeZo.DataInterface.IRoleData)item);
				item.SetBossScale();
			}
            return bossRoleDataList;
        }

		public List<IxdeZo.DataInterface.IRoleData> GetDungeonBossIRoleData()
		{
			dungeonBossRoleDataList.Clear();
			// The cleared field list is not the one returned; each call returns a new one-element
			// list holding the selected dungeon's boss.
			return new List<IxdeZo.DataInterface.IRoleData>(){(IxdeZo.DataInterface.IRoleData)DungeonManager.Instance.CurSelect.GetDungeonBoss()};
		}


		public List<IxdeZo.DataInterface.IRoleData> GetPVPEnemyIRoleData()
		{
			return new List<IxdeZo.DataInterface.IRoleData>(){(IxdeZo.DataInterface.IRoleData)PvpManager.Instance.CurrentOpponent};
		}


		public List<IxdeZo.DataInterface.IRoleData> GetGuildBattleEnemyIRoleData()
		{
			return new List<IxdeZo.DataInterface.IRoleData>(){GuildBattleManager.Instance.TempPlayerBattleInfo};
		}


		/// <summary>
		/// Randomises monsters the same way as GetSomeMonsterIRoleData but puts them in a new list
		/// on each call, so earlier results are left untouched.
		/// </summary>
		public List<IxdeZo.DataInterface.IRoleData> GetSecretMonsterIRoleData()
		{
			var list = new List<IxdeZo.DataInterface.IRoleData>();
			var monsters = SecretStageManager.Instance.GetSomeMonsters();

			var modelGroupIndex = MonsterManager.Instance.GetGroupIndex(); //modelGroup id
			var effectGroupIndex = MonsterManager.Instance.GetGroupIndex(); //effectGroup id
			foreach (var item in monsters)
			{
				list.Add((IxdeZo.DataInterface.IRoleData)item);
				item.SetRandomModelName(modelGroupIndex, effectGroupIndex);
				item.SetRandomScale();
			}
			return list;
		}


		public List<IxdeZo.DataInterface.IRoleData> GetSecretBossIRoleData()
		{
			var list = new List<IxdeZo.DataInterface.IRoleData>();
			var monsters = SecretStageManager.Instance.GetSecretBoss();
			foreach (var item in monsters)
			{
				// Secret bosses are added unchanged, with no scale or model applied.
				list.Add((IxdeZo.DataInterface.IRoleData)item);
			}
			return list;
		}
	}
}
