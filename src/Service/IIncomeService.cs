/*
 * Observable contract exposing read-only income parameters: a decimal ATrend, an int linear base,
 * a float power base, and the decimal An and Vn.
 */
using System.ComponentModel;

namespace LORVAFEN.Service
{
    public interface IIncomeService : INotifyPropertyChanged
    {
        decimal ATrend { get;  }
        int ALinearBase { get; }
        float APowerBase { get; }
        decimal An { get; }
        decimal Vn { get; }
    }
}
