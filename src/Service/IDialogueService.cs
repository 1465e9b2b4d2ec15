/*
 * Returns the Dialogue list for one dialogue set id.
 */
using System.Collections.Generic;
using LORVAFEN.Models;

namespace LORVAFEN.Service
{
    public interface IDialogueService
    {
        List<Dialogue> GetDialogueList(int dialogueSetId);
    }
}
