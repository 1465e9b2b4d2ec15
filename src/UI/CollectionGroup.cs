/*
 * Plain holder that groups a bar, its content object, its cells and its unlock info, with no
 * behavior.
 */
using UnityEngine;
using System.Collections.Generic;
using LORVAFEN.UI;
namespace LORVAFEN.UI
{
    public class CollectionGroup
    {
        public CollectionBar Bar { get; set; }
        public GameObject Content { get; set; }
        public List<CollectionCell> CellList { get; set; }
        public CollectionUnlockInfo UnlockInfo { get; set; }
    }
}
