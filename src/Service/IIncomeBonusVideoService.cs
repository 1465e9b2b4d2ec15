/*
 * Income bonus video buff settings: float max and gain times, a settable remaining time and a
 * decimal multiplier.
 */
namespace LORVAFEN.Service
{
    public interface IIncomeBonusVideoService
    {
        float IncomeBonusVideoBuffMaxTime { get; }
        float IncomeBonusVideoBuffGainTime { get; }
        /// <summary>
        /// The remaining time is the only settable member, so callers update it directly.
        /// </summary>
        float IncomeBonusVideoBuffRemainTime { get; set; }
        decimal IncomeBonusVideoBuffMultiplier { get; }
    }
}
