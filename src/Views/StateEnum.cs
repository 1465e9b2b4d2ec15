/*
 * Five states with implicit values 0 to 4, so None is the default value of zero.
 */
namespace LORVAFEN.Views
{
    public enum StateEnum
    {
        None,
        Available,
        ComingSoon,
        Locked,
        Completed
    }
}
