/*
 * Minimal contract identifying a request by its integer RequestId.
 */
namespace LORVAFEN.Models
{
    public interface IRequest
    {
        int RequestId { get; }
    }
}
