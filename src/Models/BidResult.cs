/*
 * Holds one bid outcome: the item index it refers to, its display state from StateEnum, and
 * whether that change should be animated.
 */
namespace LORVAFEN.Models
{
    public class BidResult
    {
        public enum StateEnum
        {
            Undecided,
            NoItem,
            Tick,
            Cross,
            Hidden
        }

        public int ItemIndex
        {
            get;
            set;
        }

        public StateEnum State
        {
            get;
            set;
        }

        public bool IsAnimate
        {
            get;
            set;
        }
    }
}
