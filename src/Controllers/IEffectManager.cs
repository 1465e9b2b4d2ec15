/*
 * Declares visual effect services. It takes HUD targets and a tap effect layer, plays currency
 * gain and mass coin effects that report back through callbacks, and creates and despawns tap and
 * tap-cooldown effects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.UI;
using LORVAFEN.Views;

public interface IEffectManager
{
    void SetHud(HUDElementView coinContainer, Image gem, Image ticket);
    void SetHUDTapEffectLayer(Transform tapEffectLayer);
    void PlayGainCurrencyEffect(Vector3 position, TapContainer tapContainer, Action<TapContainer> callback, string message = null, string icon = null);
    TapEffect CreateTapEffect();
    void DespawnTapEffect(TapEffectBase effect);
    TapCooldownEffect CreateTapCooldownEffect();
    void DespawnTapCooldownEffect(TapEffectBase effect);
    void PlayMassCoinEffect(long startTextAmt, long endTextAmt, Action onFinishCb);
}
