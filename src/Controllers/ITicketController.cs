/*
 * Contract for a ticket timer that the caller advances with ProgressTime(deltaTime), exposing the
 * remaining time, a spawn trigger and a max-ticket check.
 */
using System.ComponentModel;

namespace LORVAFEN.Controllers
{
    public interface ITicketController : INotifyPropertyChanged
    {
        float TicketRemainTime { get; }
        void ProgressTime(float deltaTime);
        bool TriggerSpawnTicket { get; }
        bool IsMaxTicket();
    }
}
