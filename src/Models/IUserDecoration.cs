/*
 * Observable decoration extending ICollectable with type, state, prefab, long cost, its currency
 * and a tap cooldown.
 */
using System.ComponentModel;

namespace LORVAFEN.Models
{
    public interface IUserDecoration : ICollectable, INotifyPropertyChanged
    {
        string Type { get; }
        string State { get; }
        string Prefab { get; }
        long Cost { get; }
        string CostCurrency { get; }
        float TapCooldownTime { get; }
    }
}
