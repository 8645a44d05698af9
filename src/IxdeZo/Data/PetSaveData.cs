/*
 * Save record for one pet: progress, rank, color and state, plus skill and assist data.
 */
namespace IxdeZo.Data
{
    public class PetSaveData
    {
        public int PetId;
        public int CurrentStar;
        public int CurrentLevel;
        public int CurExp;
        public string PetState;
        public int ColorType;
        public int PetRank;
        public PetSkillSaveData PetSkillSaveData;
        public string PetAssistSaveArray;
    }
}
