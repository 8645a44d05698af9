/*
 * Save record pairing a pet id with one integer value.
 */
namespace IxdeZo.Data
{
    public class PetFragSaveData
    {
        public int PetId;

        public int Value;
    }
}
