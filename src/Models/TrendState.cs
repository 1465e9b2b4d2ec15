/*
 * String constants naming a trend's state: hot, cold or none.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;
using Melsatra.Data;

namespace LORVAFEN.Models
{
	public class TrendState
	{
		public const string Hot = "Hot";
		public const string Cold = "Cold";
		public const string None = "None";
	}
}
