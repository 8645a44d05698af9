using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// Task values: reading a task's value from the game state, and showing large values short.
    /// </summary>
    public static class TaskDataHelper
    {
        /// <summary>
        /// Sets a task's value to the game value its TaskTypeKey names.
        /// </summary>
        public static void SetRefreshTaskValue(BaseTaskInfo task)
        {
            HeroInfo hero = User.Me.CurHero;
            if (hero == null)
            {
                return;
            }
            int value;
            switch (task.TaskTypeKey)
            {
                case TaskType.HeroLevel:
                    value = (int)hero.CurLevel;
                    break;
                case TaskType.MaxStage:
                    value = (int)Singleton<GameStatisticsData>.Instance.MaxStage;
                    break;
                case TaskType.TotalPower:
                    value = (int)hero.TotalPower;
                    break;
                case TaskType.PvpRank:
                    value = hero.CurrentPvpRank;
                    break;
                case TaskType.PurchaseDiamond:
                    value = (int)Singleton<PrivilegeManager>.Instance.CurrentMoney;
                    break;
                case TaskType.UpgradeLevel:
                    value = (int)Singleton<UpgradeManager>.Instance.currentLevel;
                    break;
                case TaskType.GeniusNum:
                    value = hero.GeniusList.Count;
                    break;
                case TaskType.PetNum:
                    value = Singleton<PetManager>.Instance.CurrentPetList.Count;
                    break;
                default:
                    return;
            }
            task.RefreshData(value);
        }

        /// <summary>
        /// A value as shown in task and stage labels: as is below 10000, else in K or M.
        /// </summary>
        public static string TaskValueStringHelper(float value)
        {
            if (value >= 1000000f)
            {
                return (value / 1000000f).ToString("0.#") + "M";
            }
            if (value >= 10000f)
            {
                return (value / 1000f).ToString("0.#") + "K";
            }
            return ((int)value).ToString();
        }
    }
}
