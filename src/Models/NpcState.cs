/*
 * Provides the single string constant None for NPC state values.
 */
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class NpcState
	{
		public const string None = "None"; 
	}
}
