/*
 * String constants naming whether a decoration is idle or on display.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class DecorationState
	{
		public const string Idle = "Idle";
		public const string Display = "Display";
	}
}
