/*
 * Declares cheat operations: granting coin, gem and cash amounts, caretakers, artifacts, presents
 * and request starts by id, resetting gacha and reward state, unlocking everything, and resetting
 * app data.
 */
namespace LORVAFEN.Controllers
{
    public interface ICheatController
    {
        void CheatCoin(long amount);
        void CheatGem(long amount);
        void CheatCash(long amount);
        void CheatCaretaker(long caretakerId);
        void CheatArtifact(long artifactId);
        void CheatStartRequest(long requestId);
        void CheatGetPresent(long id);
        void CheatTriggerRealThief();
        void CheatResetFreeGacha();
        void CheatResetFBReward();
        void UnlockAllArtifacts();
        void UnlockAllCaretakers();
        void ResetAppData();
    }
}
