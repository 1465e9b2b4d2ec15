using Melsatra.Data;

namespace LORVAFEN.Models
{
}
