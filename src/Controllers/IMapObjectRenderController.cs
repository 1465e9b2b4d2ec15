/*
 * Declares rendering of a single map object through Trigger properties: artifacts (normal or
 * auction), decorations, named parts to load or unload, and auction background and chair flags.
 * SetArtifact takes three flags, all false by default.
 */
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IMapObjectRenderController : INotifyPropertyChanged
    {
        IUserArtifact TriggerLoadArtifact { get; }
        IUserArtifact TriggerLoadAuctionArtifact { get; }
        IUserDecoration TriggerLoadDecoration { get; }
        string TriggerLoadPart { get; }
        string TriggerUnloadPart { get; }
        bool TriggerSetShowAuctionBg { get; }
        bool TriggerSetShowChair { get; }

        void SetArtifact(IUserArtifact userArtifact, bool isShowAuctionBg = false, bool isShowChair = false, bool isLoadAuction = false);
        void LoadPart(string part);
    }
}
