/*
 * Caretaker skill state: id, integer type, float value, target id and level, alongside the
 * CaretakerSkill data object.
 */
namespace LORVAFEN.Models
{
    public interface IUserCaretakerSkill
    {
        int CaretakerSkillId { get; }
        int SkillType { get; }
        float SkillValue { get; }
        int TargetId { get; }
        int UserLevel { get; }
        CaretakerSkill CaretakerSkill { get; }
    }
}
