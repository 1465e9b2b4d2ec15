/*
 * Serializable settings pairing a Name with text base and outline colors.
 */
namespace LORVAFEN.UI
{
    using System;
    using UnityEngine;

    [Serializable]
    public class TapIncomeTrendConfig
    {
        public string Name;
        public Color TextBaseColor;
        public Color TextOutlineColor;
    }
}
