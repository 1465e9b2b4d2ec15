/*
 * Exposes trend timing bounds and the current map trend, all read-only, with change notifications
 * for subscribers.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
	public interface ITrendService : INotifyPropertyChanged
    {
        float TrendMinTime { get; }
        float TrendMaxTime { get; }
        UserMapTrend CurrentMapTrend { get; }
    }
}
