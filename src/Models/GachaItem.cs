/*
 * Plain settable record of one gacha result exposed through IGachaItem, plus string constants
 * naming two gacha item kinds; no property computes anything.
 */
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class GachaItem : IGachaItem
	{
		public GachaItem()
		{
		}

		public int CaretakerId { get; set; }
		
		public int Rarity { get; set; }

		public bool IsDuplicateReward { get; set; }
		
		public int CaretakerSkillId { get; set; }
		
		public int Level { get; set; }
		
		public long GainCashAmount { get; set; }
	}

	public class GachaItemType
	{
		public const string Caretaker = "Caretaker";

		public const string Present = "Present";
	}
}
