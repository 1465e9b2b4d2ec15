/*
 * String keys naming each notification type, used to select the matching container in the
 * notification controller.
 */
namespace LORVAFEN.Controllers
{
    public class NotifyContentType
    {
        public const string Caretaker = "Caretaker";
        public const string Artifact = "Artifact";
        public const string Auction = "Auction";
        public const string RequestProgress = "RequestProgress";
        public const string Challenge = "Challenge";
    }
}
