/*
 * Declares caretaker upgrades with presents: listing the user's presents, previewing a stat array
 * for a caretaker and present ids, and applying the upgrade.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Controllers
{
    public interface ICaretakerUpgradeController
    {
        List<IUserPresent> GetUserPresentList();
        int[] PreviewCaretakerStatUpgrade(int caretakerId, List<int> presentIdList);
        void UpgradeCaretaker(int caretakerId, List<int> presentIdList);
    }
}
