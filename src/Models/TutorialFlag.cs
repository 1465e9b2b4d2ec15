/*
 * Bit flags for tutorial steps, combined with bitwise OR under [System.Flags]. Each member but
 * None owns one distinct bit, and together they fill all 32 bits of int, so a new step must reuse
 * a NOTUSED slot.
 */
namespace LORVAFEN.Models
{
    /// <summary>
    /// POWER OF TWO
    /// </summary>
    [System.Flags]
    public enum TutorialFlag 
    {
        /// <summary>
        /// IntroDialogue | SelectCharacter gives 3; HasFlag(None) is true for any value.
        /// </summary>
        None = 0,
        IntroDialogue = 1,
        SelectCharacter = 2,
        PanMuseum = 33554432,
        GoToAuction = 32,
        Auction = 64,
        GoToPlaceArtifact = 512,
        ScrollToArtifact = 2097152,
        StolenMonaLisaDialogue = 1024,
        StolenMonaLisa = 2048,
        MuseumOnFire = 0x800000,
        NewMuseumDialogue = 0x1000000,
        PanToArtifact = 0x4000000,
        NewMuseumDialogue2 = 0x8000000,
        LoanDialogue = 4096,
        LoanCoin = 8192,
        ThiefCardDialogue = 524288,
        ThiefCardCutscene = 268435456,
        ChallengeDialogue1 = 536870912,
        ChallengeInvite = 1073741824,
        Challenge = 128,
        HireCaretaker = 32768,
        AppointCaretaker = 65536,
        FirstRequest = 262144,
        EndTutorial = 1048576,
        NOTUSED1 = 131072,
        NOTUSED2 = 4,
        NOTUSED3 = 8,
        NOTUSED4 = 4194304,
        NOTUSED5 = 256,
        NOTUSED6 = 16,
        /// <summary>
        /// Bit 31 is the int sign bit, so any combination including it is negative.
        /// </summary>
        NOTUSED7 = -2147483648,
        NOTUSED8 = 16384
    }
}
