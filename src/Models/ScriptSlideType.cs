/*
 * String constants naming the kinds of script slide: cutscene, dialogue, info text or action.
 */
namespace LORVAFEN.Models
{
    public class ScriptSlideType
    {
        public const string Cutscene = "Cutscene";
        public const string Dialogue = "Dialogue";
        public const string InfoText = "InfoText";
        public const string Action = "Action";
    }
}
