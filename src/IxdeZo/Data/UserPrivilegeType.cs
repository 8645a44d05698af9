namespace IxdeZo.Data
{
    /// <summary>
    /// The ends of the VIP level range. VIP levels are plain numbers (shown as "VIP" + level), so
    /// these are ints: None is 0 and PTop the highest level of the PrivilegeData table.
    /// </summary>
    public static class UserPrivilegeType
    {
        public const int None = 0;

        public static int PTop
        {
            get
            {
                int top = None;
                foreach (PrivilegeData data in LocalData.Instance.PrivilegeDataList)
                {
                    if (data.ID > top)
                    {
                        top = data.ID;
                    }
                }
                return top;
            }
        }
    }
}
