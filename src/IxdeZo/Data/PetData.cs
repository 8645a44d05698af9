/*
 * Serializable table row for one pet. It holds an id, name and tag strings, a quality, base HP and
 * attack each with two float deltas, a fragment count, and source, move type and description
 * strings.
 */
using LitJson;
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class PetData
    {
        public int PetId;
        public string PetName;
        public string PetNameTag;
        public string PetDesTag;
        public string Quality;
        public float InitHp;
        public float InitHPDelta;
        public float StarHPDelta;
        public float InitAttack;
        public float InitAttackDelta;
        public float StarAttackDelta;
        public int ChangeFragNum;
        public string PetSource;
        public string PetMoveType;
        public string PetDescribe;
    }
}
