/*
 * Declares a service interface that has no members.
 */
namespace LORVAFEN.Service
{
    public interface IIapService
    {
    }
}
