/*
 * Observable contract giving the male and female starting character ids and Character and Thief
 * lookups by character id.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface ICharacterService : INotifyPropertyChanged
    {
        int StartCharacterMaleId { get; }
        int StartCharacterFemaleId { get; }
        Character GetCharacter(int characterId);
        Thief GetThief(int characterId);
    }
}
