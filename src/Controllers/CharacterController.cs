/*
 * Creates or reuses character objects for UI and map display. Each load builds a cache key from
 * the character's prefab type and takes a pooled GameObject from ICacheManager if one exists;
 * otherwise it instantiates the matching prefab from UIConfig. Loaded objects are parented, reset
 * to unit scale at the local origin and given the character data. The matching unload hands the
 * object back to the cache under the same key, so LoadUICharacter pairs with UnloadUICharacter and
 * LoadMapCharacter with UnloadMapCharacter.
 */
using LORVAFEN.Models;
using LORVAFEN.Service;
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Controllers {
    public class CharacterController : ICharacterController {
        public CharacterController (ICharacterService characterService, ICacheManager cacheManager, UIConfig uiConfig) {
            CharacterService = characterService;
            CacheManager = cacheManager;
            UIConfig = uiConfig;
        }

        #region Properties, Indexers
        private ICharacterService CharacterService { get; set; }
        private ICacheManager CacheManager { get; set; }
        private UIConfig UIConfig { get; set; }

        public int StartCharacterMaleId {
            get { return CharacterService.StartCharacterMaleId; }
        }

        public int StartCharacterFemaleId {
            get { return CharacterService.StartCharacterFemaleId; }
        }
        #endregion

        #region Methods

        public UICharacter LoadUICharacter (int characterId, Transform parent) {
            UICharacter uiCharacter = null;
            var character = CharacterService.GetCharacter (characterId);
            if (character != null) {
                // Same format as the key in UnloadUICharacter, so an object cached there is found
                // here for the same prefab type.
                var cacheKey = string.Format ("SpineUICharacter_{0}", character.PrefabType);
                var requiredGameObject = CacheManager.GetGameObject (cacheKey);
                if (requiredGameObject == null) {
                    // Only Guard, Knowledge, Thief and WheelChairNpc have UI prefabs; any other
                    // type logs a warning and returns null without touching the cache.
                    switch (character.PrefabType) {
                        case CharacterPrefabType.Guard:
                            requiredGameObject = Object.Instantiate (UIConfig.UIGuardCharacterPrefab).gameObject;
                            break;
                        case CharacterPrefabType.Knowledge:
                            requiredGameObject = Object.Instantiate (UIConfig.UIKnowledgeCharacterPrefab).gameObject;
                            break;
                        case CharacterPrefabType.Thief:
                            requiredGameObject = Object.Instantiate (UIConfig.UIThiefCharacterPrefab).gameObject;
                            break;
                        case CharacterPrefabType.WheelChairNpc:
                            requiredGameObject = Object.Instantiate (UIConfig.UIWheelChairNpcCharacterPrefab).gameObject;
                            break;
                        default:
                            Debug.LogWarning(string.Format("Load ui character failed, characterId: {0}, prefabType: {1}", characterId, character.PrefabType));
                            return null;
                    }
                }
                uiCharacter = requiredGameObject.GetComponent<UICharacter> ();
                // Stored on the component because UnloadUICharacter builds its cache key from it.
                uiCharacter.PrefabType = character.PrefabType;
                // If the object lacks the character's skin, it goes straight back to the cache and
                // the caller gets null.
                if (uiCharacter.HasSkin (character.SkinName)) {
                    uiCharacter.transform.SetParent (parent);
                    // Scale and position are reset so that a reused cached object starts from a
                    // known transform.
                    uiCharacter.transform.localScale = Vector3.one;
                    uiCharacter.transform.localPosition = Vector3.zero;
                    uiCharacter.Load (character);
                } else {
                    UnloadUICharacter (uiCharacter);
                    uiCharacter = null;
                }
            }
            return uiCharacter;
        }

        public void UnloadUICharacter (UICharacter uiCharacter) {
            if (uiCharacter != null) {
                var cacheKey = string.Format ("SpineUICharacter_{0}", uiCharacter.PrefabType);
                CacheManager.CacheGameObject (cacheKey, uiCharacter.gameObject);
            } else {
                Debug.LogError("Unload UI Character failed");
            }
        }

        public MapCharacter LoadMapCharacter (int characterId, Transform parent) {
            MapCharacter mapCharacter = null;
            var character = CharacterService.GetCharacter (characterId);
            if (character != null) {
                var cacheKey = string.Format ("SpineMapCharacter_{0}", character.PrefabType);
                var requiredGameObject = CacheManager.GetGameObject (cacheKey);
                if (requiredGameObject == null) {
                    // Guard, Knowledge and Thief are instantiated under parent, while
                    // WheelChairNpc and Visitor are instantiated without one; SetParent below
                    // places all of them. Unlisted types leave the object null, which the check
                    // after the switch catches.
                    switch (character.PrefabType) {
                        case CharacterPrefabType.Guard:
                            requiredGameObject = Object.Instantiate (UIConfig.MapGuardCharacterPrefab, parent).gameObject;
                            break;
                        case CharacterPrefabType.Knowledge:
                            requiredGameObject = Object.Instantiate (UIConfig.MapKnowledgeCharacterPrefab, parent).gameObject;
                            break;
                        case CharacterPrefabType.Thief:
                            requiredGameObject = Object.Instantiate (UIConfig.MapThiefCharacterPrefab, parent).gameObject;
                            break;
                        case CharacterPrefabType.WheelChairNpc:
                            requiredGameObject = Object.Instantiate (UIConfig.MapWheelchairNpcPrefab).gameObject;
                            break;
                        case CharacterPrefabType.Visitor:
                            requiredGameObject = Object.Instantiate (UIConfig.MapVisitorPrefab).gameObject;
                            break;
                    }
                }
                if (requiredGameObject == null) {
                    Debug.LogError(string.Format("Failed to load character as prefab type not found: {0}", character.PrefabType));
                    return null;
                }
                // If the object has no MapCharacter component, nothing is set up and null is
                // returned.
                mapCharacter = requiredGameObject.GetComponent<MapCharacter> ();
                if (mapCharacter != null) {
                    mapCharacter.transform.SetParent (parent);
                    mapCharacter.transform.localScale = Vector3.one;
                    mapCharacter.transform.localPosition = Vector3.zero;
                    mapCharacter.Load (character);
                }

            }
            return mapCharacter;
        }

        public void UnloadMapCharacter (MapCharacter mapCharacter) {
            if (mapCharacter != null) {
                // The key comes from the Character the object holds; without one, the object is
                // not returned to the cache and is only logged.
                if (mapCharacter.Character != null) {
                    var cacheKey = string.Format ("SpineMapCharacter_{0}", mapCharacter.Character.PrefabType);
                    CacheManager.CacheGameObject (cacheKey, mapCharacter.gameObject);
                } else {
                    Debug.Log ("unload character's data is null");
                }

            } else {
                Debug.LogError ("Unload Map Character failed");
            }
        }

        #endregion
    }
}
