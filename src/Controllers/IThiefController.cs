/*
 * Declares the thief controller contract: a settable TriggerThiefStart thief, the list of user
 * thieves, a cutscene map built from museum blocks, callbacks keyed by artifact id for retrieval
 * requests and successes, a cooldown setter and a stolen check, with changes raised through
 * PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IThiefController : INotifyPropertyChanged
    {
        void MarkThiefAnimationSeen(int characterId);

        IUserThief TriggerThiefStart { get; set; }
        List<IUserThief> GetUserThiefList();
        List<IMuseumBlock> CreateThiefCutsceneMap();
        void OnRetrieveArtifactSuccess(int artifactId);
        void OnRetrieveArtifactRequestGenerated(int artifactId);
        void SetThiefCooldownTime(float remainTime);
        bool IsArtifactStolen(int artifactId);
    }
}
