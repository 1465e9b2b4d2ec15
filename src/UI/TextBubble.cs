/*
 * An empty MonoBehaviour: a component type with no behaviour of its own.
 */
using UnityEngine;

namespace LORVAFEN.UI
{
    public class TextBubble : MonoBehaviour
    {
    }
}
