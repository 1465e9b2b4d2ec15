/*
 * Observable decoration placed on the map: id, two trends, type, prefab and tap cooldown, with the
 * full IUserDecoration behind it.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserMapDecoration : INotifyPropertyChanged
    {
        int DecorationId { get; }
        string Trend1 { get; }
        string Trend2 { get; }
        string Type { get; }
        string Prefab { get; }
        float TapCooldownTime { get; }
        IUserDecoration UserDecoration { get; }
    }
}
