/*
 * Declares an empty interface; implementing it adds no members.
 */
namespace LORVAFEN.Controllers
{
    public interface IMapActionContainer
    {
    }
}
