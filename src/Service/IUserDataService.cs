/*
 * Declares the user's currency balances and profile fields as read-only properties, with change
 * notifications. Its methods create the user, change the name, museum and character, and move,
 * gain or spend currency.
 */
using System.ComponentModel;

namespace LORVAFEN.Service
{
    public interface IUserDataService : INotifyPropertyChanged
	{
        long UserCoin { get; }
        long UserGem { get; }
        long UserTicket { get; }
        long UserToken { get; }
        long UserCash { get; }
        long UserVisitorMeter { get; }
        int CurrentLayoutId { get; }
        string UserName { get; }
        int UserCharacterId { get; }

        bool CreateUser(string name);
        /// <summary>
        /// The buffer and gain methods take a Currency value, but CanSpend, Spend and
        /// GetNeededAmount identify the currency by a string.
        /// </summary>
        void AddToBuffer(Currency curr, long amount);
        void MoveBufferToMain(Currency curr, long amount);
        void GainCurrency(Currency curr, long amount);
        bool CanSpend(string currency, long amount);
        bool Spend(string currency, long amount, bool save = true);
        long GetNeededAmount(string currency, long cost);
        void SetUserName(string name);
        void SetUserMuseum(int layoutId);
        void SetUserCharacter(int characterId);
    }
}
