/*
 * Describes something that earns a tap amount, with a cooldown time and its remaining countdown.
 */
namespace LORVAFEN.Models
{
    public interface ITapIncome
    {
        float TapCooldownRemainTime { get; set; }
        float TapCooldownTime { get; }
        long CurrentTapAmount { get; set; }
    }
}
