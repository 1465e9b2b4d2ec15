/*
 * Holds small map configuration types. A slot description has an optional CustomPosition that
 * stays null unless a position is given. A parameter object selects one map operation through
 * TypeEnum, together with an ID and a block. There are also string names for museum block kinds
 * and fixed layout, swipe and path lane constants.
 */
using System;
using UnityEngine;
namespace LORVAFEN.Models
{
	public class MapSlot
	{
		public MapSlot()
		{
		}

		public string DecoType { get; set;}

		public string Name { get; set;}

		public Vector3? CustomPosition { get; set; }
	}

	public class MapManagerParam
	{
		public MapManagerParam()
		{
		}

		public enum TypeEnum
		{
			/// <summary>
			/// Because None is zero, a freshly constructed MapManagerParam reports None until Type
			/// is set.
			/// </summary>
			None = 0,
			LoadMuseum,
			ExpandMuseum,
			SetDecoration,
			SetArtifact
		}

		public TypeEnum Type { get; set; }
		public int ID { get; set; }
		public int Block { get; set; }
	}

	public class MuseumBlockType
	{
		public MuseumBlockType()
		{
		}

		public static string Exhibit = "exhibit";

		public static string Buffer = "buffer";

		public static string Construction = "construction";
	}

	public class MapConfig 
	{
		public const float MapHeight = 1136;
		public const float MapWidth = 640;

		public const float ScreenRefHight = 1334f;
		public const float ScreenBlockWidth = 750f;

		public const float MapSwipePercentLimit = 0.2f;
		public const float SwipeAnimationLength = 0.33f;

		public const int ShiftPositionIndex = 1;
		public const float BlockWidth = 640f;

		// for path
		public const float PathErrorMargin = 10f;

		public const float PathTopLaneY = -450f;

		public const float PathBottomLaneY = -670f;

		public const float PathOffsetY = 8.0f;
	}
}
