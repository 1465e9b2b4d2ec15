/*
 * Declares the museum map surface MapController implements. Listeners watch its Trigger properties
 * through PropertyChanged for the museum's blocks, layout changes after unlocks, exhibit
 * artifacts, map decorations and the interior. Callers load a layout, show or hide the map, set
 * artifacts, decorations and fire effects, and look up shown blocks by index.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IMapController : INotifyPropertyChanged
    {
        List<IMuseumBlock> TriggerLoadMuseum { get; }
        List<IMuseumBlock> TriggerUpdateMuseumLayout { get; }
        IUserMapArtifact TriggerLoadMapArtifact { get; }
        IUserMapDecoration TriggerLoadMapDecoration { get; }
        Decoration TriggerLoadInterior { get; }
        bool IsShowMap { get; }

        void LoadMuseum(int layoutId, string museumName);
        void ShowMap();
        void HideMap();
        void SetArtifact(UserMapArtifact userMapArtifact);
        void SetDecoration(UserMapDecoration userMapDecoration);
        void SetFireAnimation(int exhibitIndex, bool isOn);
        IMuseumBlock GetUserMuseumBlock(int blockIndex);
    }
}
