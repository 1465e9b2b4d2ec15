/*
 * Records one map change as its MapChangeType plus an untyped parameter object that readers must
 * cast.
 */
namespace LORVAFEN.Service
{
    public class MapChangeLog
    {
        public MapChangeLog()
        {
        }

        public MapChangeType MapChangeType
        {
            get;
            set;
        }

        public object Param
        {
            get;
            set;
        }
    }
}
