/*
 * Lists string constants naming request kinds, such as buying, selling or placing artifacts,
 * paying a loan or entering an auction, and names the two kinds of character that can issue a
 * request.
 */
using Melsatra.Data;
using LORVAFEN.Controllers;

namespace LORVAFEN.Models
{
	public class RequestType
	{
		public const string BuyArtifact = "BuyArtifact";
		public const string SellArtifact = "SellArtifact";
		public const string Explore = "Explore";
		public const string PlaceArtifact = "PlaceArtifact";
		public const string PlaceArtifactSet = "PlaceArtifactSet";
		public const string PayLoan = "PayLoan";
		public const string TapVisitor = "TapVisitor";
		public const string DeliverArtifact = "DeliverArtifact";
		public const string UpgradeMuseum = "UpgradeMuseum";
		public const string ThiefSteal = "ThiefSteal";
		public const string RetrieveArtifact = "RetrieveArtifact";
		public const string EnterAuction = "EnterAuction";
		public const string TotalArtifact = "TotalArtifact";
	}

	public class RequestCharacterType
	{
		public const string Npc = "Npc";
		public const string Caretaker = "Caretaker";
	}
}
