/*
 * Parameter bag for loading a decoration, naming its slot and prefab as strings set after
 * construction.
 */
namespace LORVAFEN.Service
{
    public class LoadDecorationParam
    {
        public LoadDecorationParam()
        {
        }

        public string Slot
        {
            get;
            set;
        }

        public string Prefab
        {
            get;
            set;
        }
    }
}
