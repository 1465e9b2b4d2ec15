/*
 * Pairs a map slot with the decoration placed in it; both are set after construction and are null
 * until then.
 */
namespace LORVAFEN.Models
{
    public class UserMapSlot
    {
        public UserMapSlot()
        {
        }

        public MapSlot MapSlot
        {
            get;
            set;
        }

        public Decoration Decoration
        {
            get;
            set;
        }
    }

}
