/*
 * Holds a Text reference, and its Start method does nothing.
 */
using LORVAFEN.Models;
using UnityEngine;
using UnityEngine.UI;

public class UITranslation : MonoBehaviour
{
    public Text Text;

    public void Start()
    {
    }
}
