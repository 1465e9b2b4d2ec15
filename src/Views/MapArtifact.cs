/*
 * Toggles named decoration parts, activating or deactivating each part whose Name matches and
 * whose Object is assigned. It also sets depth from height: z = (y + PivotY) / 10000, so a lower y
 * gives a smaller z.
 */
using UnityEngine;

public class MapArtifact : MonoBehaviour
{
	[System.Serializable]
	public class DecorationPart
	{
		public string Name;
		public GameObject Object;
	}

	public string SlotType { get; protected set; }

	public Vector3 DisplayPosition;

	public float PivotY;

	public DecorationPart[] Parts;

	public void SetPart(string name, bool enabled)
	{
		for (int i = 0; i < Parts.Length; ++i)
		{
			if (Parts[i].Name == name)
			{
				if (Parts[i].Object != null)
				{
					Parts[i].Object.SetActive(enabled);
				}
			}
		}
	}

	public void SetZPosition()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y + PivotY) / 10000);
	}
}
