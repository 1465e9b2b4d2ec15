using System;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers {
	public class ArtifactValueController
	{

		/// <param name="artifactCostFactor">aCF  - Artifact Pool - Cost Factor</param>
		/// <param name="aR">aR - Artifact Rarity</param>
		public static long CalculateArtifactValue(long artifactCostFactor, decimal aR)
		{
			// The result truncates toward zero: 999 × 1.5 = 1498.5 gives 1498.
			return (long)((decimal)artifactCostFactor * aR);
		}

    /// <summary>
    /// Artifact Value
    /// </summary>
    public static long CalculateArtifactValue(long aP, decimal aR, int ticketLevel, float aPowerBase)
    {
      // Level 1 gives a multiplier of 1, and base 1.5 at level 3 gives 2.25. A power too large for
      // decimal throws OverflowException on the cast.
      decimal multiplier = (decimal)System.Math.Pow(aPowerBase, ticketLevel - 1);
      long UnroundValue = (long)((decimal)aP * (aR * multiplier));

      return GetRoundedValue(UnroundValue);
    }

    public static long CalculateArtifactTapReward(long aV, decimal aN, decimal aTrend = 1.0M)
    {
      // Math.Round on decimal rounds halves to even, so 10 × 1.25 × 1 = 12.5 gives 12.
      long artifactTapReward = (long)System.Math.Round(aV * aTrend * aN); 

      return artifactTapReward;
    }


    public static long CalculateArtifactTapRewardNew(long basePrice, decimal payoutMultiplier, decimal individualMultiplier)
    {
      long artifactTapReward = (long)((decimal)basePrice * payoutMultiplier * individualMultiplier);

      return artifactTapReward;
    }

    /// <summary>
    /// Take a value up to 6 Sig Figs and round it
    /// </summary>
    /// <param name="value">Value up to 6 Sig Figs</param>
    /// <returns>Rounded value</returns>
    public static long GetRoundedValue(long value)
    {
      // 123456 gives exponent 5 and rounds to 120000, while 350000 gives exponent 6 and rounds to
      // 400000. Values 1 to 3 come back unchanged because power truncates to 0.
      int exponent = (int)System.Math.Round(System.Math.Log10(value));
      long power = (long)System.Math.Pow(10, exponent - 1);
      if (power < 1)
      {
        return value;
      }

      return ((value + (power / 2)) / power) * power;
    }
	}
}
