/*
 * Observable gacha service: gacha id by currency type and optional event id (0 by default), user
 * gacha lookups and list, cost per attempt count and duplicate data per rarity.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IGachaService : INotifyPropertyChanged
    {
        int GetGachaId(string currencyType, int eventId = 0);
        UserGacha GetUserGacha(int gachaId);
        GachaCost GetGachaCost(int gachaId, int attempts);
        List<UserGacha> GetUserGachaList();
        GachaDuplicate GetGachaDuplicate(int rarity);
    }
}
