/*
 * Parameter bag for loading an artifact: an exhibit index, a prefab name and a type string, all
 * set after construction.
 */
using System;

namespace LORVAFEN.Service
{
    public class LoadArtifactParam
    {
        public LoadArtifactParam()
        {
        }

        public int ExhibitIndex
        {
            get;
            set;
        }

        public string Prefab
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }
    }
}
