using System.Collections.Generic;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// A pet that follows a role into a fight.
    /// </summary>
    public interface IPetData
    {
        int PetID { get; }
        string PetName { get; }
        float MoveSpeed { get; }
        string PetModelName { get; }
        int MaterialID { get; }
        float SkillInterval { get; }
        float ScaleValue { get; }
        List<ISkillData> MySkillList { get; }
        float Height { get; }
        float ColliderRadius { get; }
    }
}
