/*
 * Draws a text outline as a Shadow effect that stamps eight copies of the mesh in effectColor.
 * Four copies sit diagonally at effectDistance and four sit on the axes at 1.5 times that
 * distance, with the unshifted glyphs drawn last on top.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class BetterTextOutline : Shadow
	{
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
			{
				return;
			}

			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);

			var start = 0;
			var count = verts.Count;

			int neededCpacity = verts.Count * 5;
			if (verts.Capacity < neededCpacity)
			{
				verts.Capacity = neededCpacity;
			}

			start = 0;
			count = verts.Count;
			// Each ApplyShadowZeroAlloc call shifts and recolors the range from start to the list
			// end and appends an unshifted copy. Setting start to the previous count makes each
			// pass work on the copy the last pass appended, so N vertices end as 9N with the
			// original glyphs last.
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);

			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);

			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, effectDistance.y);

			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, -effectDistance.y);

			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x * 1.5f, 0);
			
			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x * 1.5f, 0);

			start = count;
			count = verts.Count;		
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, effectDistance.y * 1.5f);

			start = count;
			count = verts.Count;
			ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -effectDistance.y * 1.5f);

			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}
	}
}
