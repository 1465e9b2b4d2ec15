/*
 * Declares the request data contract: read-only settings and counters, lookups that return single
 * records by id or lists by pool or request id, and one factory for deliver requests. Because it
 * extends INotifyPropertyChanged, callers can subscribe to property change events raised by an
 * implementation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IRequestService : INotifyPropertyChanged
    {
        int CurrentMuseumLevel { get; }
        /// <summary>
        /// Only these two properties have setters, so code outside the implementation can write
        /// them.
        /// </summary>
        int LastRequestId { get; set; }
        float RequestSpawnRemainTime { get; set; }
        int UnlockThiefRequestId { get; }
        float RushVideoReduceTime { get; }

        IRequestConfig GetRequestConfig();
        List<UserRequest> GetUserRequestList();
        List<RequestRewardPool> GetRequestRewardPoolList(int poolId);
        List<RequestTargetPool> GetRequestTargetPoolList(int poolId);
        UserRequest GetUserRequest(int requestId);
        List<RequestRequirement> GetRequestRequirementList(int requestId);
        UserCaretaker GetUserCaretaker(int characterId);
        UserNpc GetUserNpc(int npcId);
        List<UserNpc> GetUserNpcList();
        List<UserCaretaker> GetUserCaretakerList();
        List<Request> GetRequestList();
        Request GetRequest(int requestId);
        List<UserDeliverRequest> GetUserDeliverRequestList();
        UserDeliverRequest CreateUserDeliverRequest();
        UserDeliverRequest GetUserDeliverRequest(int requestId);
        ExploreLocation GetExploreLocation(int exploreLocationId);
        RequestRewardCaretaker GetRequestRewardCaretaker(int requestId);
    }
}
