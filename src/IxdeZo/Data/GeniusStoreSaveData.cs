/*
 * Serializable holder of counters and flags saved for the genius store.
 */
namespace IxdeZo.Data
{
	[System.Serializable]
	public class GeniusStoreSaveData
	{
		public int goldOnceTimes;

		public bool IsTodayFree;

		public bool IsTenFreeGet;

		public int GoldTenceTimes;

		public int GoldTenceLuckWeight;
	}
}
