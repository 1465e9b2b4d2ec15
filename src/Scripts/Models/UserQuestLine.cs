using Melsatra.Data;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
}
