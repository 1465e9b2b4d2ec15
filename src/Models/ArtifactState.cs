/*
 * String constants for an artifact's state: none, idle, on display, a pending sell or buy request,
 * or delivery.
 */
namespace LORVAFEN.Models
{
	public class ArtifactState
	{
		public const string None = "None";
		public const string Idle = "Idle";
		public const string Display = "Display";
		public const string RequestSell = "RequestSell";
		public const string RequestBuy = "RequestBuy";
		public const string Deliver = "Deliver";
	}
}
