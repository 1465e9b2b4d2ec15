/*
 * Observable decoration service: user and map decoration lookups and lists, decoration types by
 * string, unlocking by id, layout config by layout and slot type, and creation of map decorations.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IDecorationService : INotifyPropertyChanged
    {
        UserDecoration GetUserDecoration(int decorationId);
        /// <summary>
        /// Called without an argument, parentId is 0.
        /// </summary>
        List<UserDecoration> GetUserDecorationList(int parentId = 0);
        List<UserMapDecoration> GetUserMapDecorationList();
        UserMapDecoration GetUserMapDecoration(string type);
        DecorationType GetDecorationType(string type);
        void UnlockDecoration(int decorationId);
        UserMapDecoConfig GetUserMapLayoutConfig(int layoutId, string slotType);
        /// <summary>
        /// Called without an id, the id passed is 0.
        /// </summary>
        UserMapDecoration CreateUserMapDecoration(int layoutId, string slotType, int id = 0);
    }
}
