/*
 * Defines fixed identifiers as constants: string names for kinds of map slot, integer ids 5 to 7
 * for three map actions, and integer ids 1 to 6 for museum upgrade kinds.
 */
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class MapSlotType
	{
		public const string Artifact = "artifact";

		public const string Interior = "interior";

		public const string Lights = "lights";

        public const string GiftShop = "gift_shop";

		public const string EntranceBooth = "entrance_booth";

        public const string Fountain = "fountain";
	}

	public class MapActionType
	{
        public const int ObserveArtifact = 5;

        public const int GiftShopBuy = 6;

        public const int FountainTossCoinPray = 7;

	}

	public class MuseumUpgradeType
	{
		public const int MuseumUpgradeId = 1;
		
		public const int EntranceUpgradeId = 2;
		
		public const int GiftShopUpgradeId = 3;
		
		public const int FountainUpgradeId = 4;
		
		public const int ArtifactSalesUpgradeId = 5;
		
		public const int VisitorTapUpgradeId = 6;

	}
}
