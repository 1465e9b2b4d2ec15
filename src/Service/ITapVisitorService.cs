/*
 * Declares read-only tuning values for tapping visitors, such as timing, chance, coin base and
 * coin range settings, plus a getter for the tap visitor reward pool.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface ITapVisitorService
    {
        float TapVisitorTimeT { get; }
        float TapVisitorMaxTapPercent { get; }
        float TapVisitorProcChance { get; }
        int TapCoinLinearBase { get; }
        float TapCoinPowerBase { get; }
        float TapCoinRangeMin { get; }
        float TapCoinRangeMax { get; }

        List<TapVisitorReward> GetTapVisitorRewardPool();
    }
}
