/*
 * Declares notification icons: registering an icon per notify type, marking an item viewed, and
 * bulge animations.
 */
using LORVAFEN.UI;

namespace LORVAFEN.Controllers
{
    public interface INotificationController
    {
        void RegisterNotificationImage(string notifyType, NotifyIconBase image);
        void OnView(string notifyType, int id);
        void PlayBulgeAnimations();
    }
}
