/*
 * Declares thief interval bounds, a settable next-thief countdown, user thief lookups, and
 * creation of a cutscene layout built from museum blocks.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IThiefService
    {
        float StealMinInterval { get; }
        float StealMaxInterval { get;}
        float NextThiefRemainTime { get; set; }

        List<UserThief> GetUserThiefList();
        List<IMuseumBlock> CreateThiefCutsceneLayout();
        UserThief GetUserThief(int characterId);
    }
}
