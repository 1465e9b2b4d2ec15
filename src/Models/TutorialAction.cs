/*
 * String constants naming tutorial actions. They cover selecting a character, going to and running
 * an auction, giving or loaning coins, placing artifacts, scripted events such as the stolen Mona
 * Lisa or the museum fire, hiring and appointing a caretaker, scrolling, rushing an artifact,
 * panning the museum and ending the tutorial.
 */
namespace LORVAFEN.Models
{
    public class TutorialAction
    {
        public const string SelectCharacter = "SelectCharacter";
        public const string GoToAuction = "GoToAuction";
        public const string GiveCoin = "GiveCoin";
        public const string Auction = "Auction";
        public const string GoToPlaceArtifact = "GoToPlaceArtifact";
        public const string StolenMonaLisa = "StolenMonaLisa";
        public const string MuseumOnFire = "MuseumOnFire";
        public const string LoanCoin = "LoanCoin";
        public const string HireCaretaker = "HireCaretaker";
        public const string AppointCaretaker = "AppointCaretaker";
        public const string BuyArtifactRequest = "BuyArtifactRequest";
        public const string EndTutorial = "EndTutorial";
        public const string ScrollToArtifact = "ScrollToArtifact";
        public const string RushArtifact = "RushArtifact";
        public const string PanMuseum = "PanMuseum";
    }
}
