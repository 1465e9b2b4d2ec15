using Melsatra.Data;
using UnityEngine;

namespace LORVAFEN.Models
{
}
