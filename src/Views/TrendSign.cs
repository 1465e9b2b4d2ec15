/*
 * Unity component holding two sprite renderers for trend images.
 */
using LORVAFEN.Models;
using UnityEngine;

public class TrendSign : MonoBehaviour
{
    public SpriteRenderer ImageTrend1;
    public SpriteRenderer ImageTrend2;
}
