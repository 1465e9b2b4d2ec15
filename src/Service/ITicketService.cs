/*
 * Declares ticket spawn timing and a ticket cap, with change notifications. Only the remaining
 * spawn time is settable.
 */
using System.ComponentModel;

namespace LORVAFEN.Service
{
    public interface ITicketService : INotifyPropertyChanged
    {
        float TicketSpawnTime { get; }
        float SpawnTicketRemainTime { get; set; }
        int MaxUserTicket { get; }
    }
}
