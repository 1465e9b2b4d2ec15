/*
 * Declares loading and unloading of character objects by id under a given Unity Transform,
 * separately for map characters and UI characters, plus male and female starting character ids.
 */
using LORVAFEN.UI;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public interface ICharacterController
    {
        int StartCharacterMaleId { get; }
        int StartCharacterFemaleId { get; }

        MapCharacter LoadMapCharacter(int characterId, Transform parent);
        void UnloadMapCharacter(MapCharacter mapCharacter);
        UICharacter LoadUICharacter(int characterId, Transform parent);
        void UnloadUICharacter(UICharacter uiCharacter);
    }
}
