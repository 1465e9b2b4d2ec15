/*
 * Loads all sprites under a Resources path into a name-keyed cache at Awake, then answers lookups
 * by name, returning null for unknown names.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteAtlas : MonoBehaviour {
	public string FilePath;

	Dictionary<string, Sprite> _spriteDictionary;

	public Dictionary<string, Sprite> SpriteDictionary {
		get {
			if (_spriteDictionary == null) {
				_spriteDictionary = new Dictionary<string, Sprite> ();
			}
			return _spriteDictionary;
		}
	}

	public void Awake() {
		// With no path, the cache stays empty and every lookup returns null.
		if (!string.IsNullOrEmpty(FilePath)) {
			Sprite[] sprites = Resources.LoadAll<Sprite> (FilePath);
			foreach (Sprite sprite in sprites) {
				// Indexer assignment lets a later sprite with the same name overwrite an earlier
				// one instead of throwing.
				SpriteDictionary [sprite.name] = sprite;
			}
		}
	}

	public Sprite GetSprite(string spriteName) {
		if (SpriteDictionary.ContainsKey (spriteName)) {
			return SpriteDictionary [spriteName];
		}
		return null;
	}
}
