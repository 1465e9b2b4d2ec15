/*
 * Observable present service: present, user present and config lookups, with config keyed by
 * rarity, plus lists of user presents and presents.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IPresentService : INotifyPropertyChanged
    {
        Present GetPresent(int presentId);
        UserPresent GetUserPresent(int presentId);
        PresentConfig GetPresentConfig(int rarity);
        List<UserPresent> GetUserPresentList();
        List<Present> GetPresentList();
    }
}
