/*
 * Observable contract for removing the user DB, applying user cheats and resetting the Facebook
 * login gem.
 */
using System.ComponentModel;

namespace LORVAFEN.Service
{
    public interface ICheatService : INotifyPropertyChanged
    {
        void RemoveUserDB();
        void SetUserCheat();
        void ResetFBLoginGem();
    }
}
