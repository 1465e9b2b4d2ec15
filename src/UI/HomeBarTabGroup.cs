/*
 * Pairs one bar's tabs with the horizontal layout that HomeBar turns off while it animates those
 * tabs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVAFEN.UI
{
    public class HomeBarTabGroup : MonoBehaviour
    {
        public HomeBarTab[] TabArray;
        public HorizontalLayoutGroup LayoutGroup;
    }
}
