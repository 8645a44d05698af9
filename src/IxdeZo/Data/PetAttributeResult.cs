namespace IxdeZo.Data
{
    /// <summary>
    /// The outcome of refining one pet assist attribute: the refine points gained, whether the
    /// attribute levelled up, and its slot.
    /// </summary>
    public class PetAttributeResult
    {
        public int RefineNum;
        public bool IsLevelUp;
        public int SlotID;
    }
}
