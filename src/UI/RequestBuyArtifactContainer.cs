/*
 * Holds inspector references for an artifact buy offer: a cell, offer, chance and time texts, and
 * a glow.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequestBuyArtifactContainer : MonoBehaviour
{
    public LORVAFEN.UI.CollectionCell CollectionCell;
    public Text TextOfferAmount;
    public Text TextSuccessChance;
    public Text TextRemainTime;
    public LORVAFEN.UI.GlowEffect GlowEffect;
}
