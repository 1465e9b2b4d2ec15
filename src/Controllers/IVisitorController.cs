/*
 * Contract exposing the total visitor count and trigger properties typed for a spawned
 * IVisitorContainer and a despawned IMapVisitor, announced through PropertyChanged.
 */
using System.ComponentModel;
using LORVAFEN.Views;

namespace LORVAFEN.Controllers
{
    public interface IVisitorController : INotifyPropertyChanged
    {
        int TotalVisitors { get; }
        IVisitorContainer TriggerVisitorSpawned { get; }
        IMapVisitor TriggerVisitorDespawned { get; }
    }
}
