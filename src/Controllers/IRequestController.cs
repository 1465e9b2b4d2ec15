/*
 * Declares request handling, with INotifyPropertyChanged triggers for available and changed
 * requests and for caretaker rewards. Requests can be listed (all, or delivery ones only), looked
 * up with their container and explore data, and checked for a character already taking part. The
 * life cycle covers accepting (with a restart flag), declining, restarting, finishing by type and
 * id, and gem-priced rushing, where GetRushGemCost turns a remaining time into a cost. Requests
 * can also be marked seen, and tutorial requests started.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface IRequestController : INotifyPropertyChanged
    {
        IUserRequest TriggerRequestAvailable { get; }
        IUserRequest TriggerRequestChanged { get; }
        RequestRewardCaretaker TriggerRequestRewardCaretaker { get; }

        List<IUserRequest> GetUserRequestList();
        List<IUserRequest> GetUserDeliveryRequestList();
        IUserRequest GetUserRequest(int requestId);
        RequestContainer GetRequestContainer(int requestId);
        ExploreLocation GetExploreLocation(int exploreLocationId);
        List<int> GetExploreArtifactIdList(int requestId);
        bool IsCharacterInRequest(string requestCharacterType, int requestCharacterId, bool checkAvailable = false);
        bool CanAcceptRequest(RequestContainer requestContainer);
        void AcceptRequest(RequestContainer requestContainer, bool isRestart = false);
        void DeclineRequest(int requestId);
        void RestartRequest(int requestId);
        bool CanCompleteRequest(IUserRequest userRequest);
        void FinishRequest(string requestType, int requestId);
        bool CanRushRequest(IUserRequest userRequest);
        long GetRushGemCost(float remainTime);
        void RushRequest(int requestId);
        void SetRequestSeen(int requestId);
        void StartTutorialRequest(int tutorialRequestId);
    }
}
