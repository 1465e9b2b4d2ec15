/*
 * Shows pooled visual effects: currency-gain flyers that travel to a HUD icon, and tap and
 * tap-cooldown markers on a tap layer. Each effect is taken from CacheManager through Spawn, or
 * instantiated when its pool is empty, and is returned through Despawn under the same string key.
 * Init, SetHud and SetHUDTapEffectLayer store the atlas, HUD targets and tap layer that the play
 * and create methods read, so they need to run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LORVAFEN.UI;
using LORVAFEN.Views;

public class EffectManager : MonoBehaviour, IEffectManager
{
    private const string GainCurrencyEffectCacheKey = "GainCurrencyEffect";
    private const string TapEffectCacheKey = "TapEffectPrefab";
    private const string TapCooldownEffectCacheKey = "TapCooldownEffectPrefab";

    public CacheManager CacheManager;
    public GainCurrencyEffect GainCurrencyEffectPrefab;
    public TapEffect TapEffectPrefab;
    public TapCooldownEffect TapCooldownEffectPrefab;
    public Transform EffectLayerContainer;

    private HUDElementView _coinContainer;
    private Image _imageHudGem;
    private Image _imageHudTicket;
    private Text _textCoin;
    private Transform _tapEffectLayerContainer;
    private SpriteAtlas _spriteAtlas;
    /// <summary>
    /// Counter shared by every prefab, so instance names stay distinct across all pools.
    /// </summary>
    private int _generateId;

    public void Init(SpriteAtlas spriteAtlas)
    {
        _spriteAtlas = spriteAtlas;
    }

    public void SetHud(HUDElementView coinContainer, Image gem, Image ticket)
    {
        _coinContainer = coinContainer;
        _imageHudGem = gem;
        _imageHudTicket = ticket;
    }

    public void SetHUDTapEffectLayer(Transform tapEffectLayer)
    {
        _tapEffectLayerContainer = tapEffectLayer;
    }

    public void PlayGainCurrencyEffect(Vector3 position, TapContainer tapContainer, Action<TapContainer> callback, string message = null, string icon = null)
    {
        GainCurrencyEffect gainCurrencyEffect = Spawn(GainCurrencyEffectCacheKey, GainCurrencyEffectPrefab.gameObject).GetComponent<GainCurrencyEffect>();
        gainCurrencyEffect.Init(_spriteAtlas);
        // Present rewards show RewardPresentAmount; every other reward type shows RewardValue.
        gainCurrencyEffect.SetData(tapContainer.RewardType, tapContainer.RewardType == "Present" ? tapContainer.RewardPresentAmount : tapContainer.RewardValue, message, icon);
        gainCurrencyEffect.transform.SetParent(EffectLayerContainer);
        gainCurrencyEffect.transform.position = position;
        // The SetParent call above keeps the world transform, which can alter local scale under a
        // scaled layer, so scale is reset to one after the world position is placed.
        gainCurrencyEffect.transform.localScale = Vector3.one;

        // Only Coin, Gem and Cash pick a HUD target; any other reward type leaves the target null.
        Transform targetAnimation = null;
        switch (tapContainer.RewardType)
        {
            case "Coin":
                targetAnimation = _coinContainer.ImageIcon.transform;
                break;
            case "Gem":
                targetAnimation = _imageHudGem.transform;
                break;
            case "Cash":
                targetAnimation = _imageHudTicket.transform;
                break;
        }
        gainCurrencyEffect.PlayAnimation(targetAnimation, () =>
        {
            // The effect goes back to its pool before the callback runs, so the callback should
            // not rely on the effect object; it receives the original tapContainer.
            Despawn(GainCurrencyEffectCacheKey, gainCurrencyEffect.gameObject);
            if (callback != null)
            {
                callback(tapContainer);
            }
        });
    }

    public TapEffect CreateTapEffect()
    {
        TapEffect effect = Spawn(TapEffectCacheKey, TapEffectPrefab.gameObject).GetComponent<TapEffect>();
        effect.Init(_spriteAtlas);
        effect.transform.SetParent(_tapEffectLayerContainer);
        effect.transform.localScale = Vector3.one;
        effect.gameObject.SetActive(true);
        effect.PlayAnimation();
        return effect;
    }

    /// <summary>
    /// Pools under the TapEffect key, so only objects from CreateTapEffect belong here; the key
    /// decides which Create call reuses the object later.
    /// </summary>
    public void DespawnTapEffect(TapEffectBase effect)
    {
        Despawn(TapEffectCacheKey, effect.gameObject);
    }

    public TapCooldownEffect CreateTapCooldownEffect()
    {
        TapCooldownEffect effect = Spawn(TapCooldownEffectCacheKey, TapCooldownEffectPrefab.gameObject).GetComponent<TapCooldownEffect>();
        effect.Init(_spriteAtlas);
        effect.transform.SetParent(_tapEffectLayerContainer);
        effect.transform.localScale = Vector3.one;
        effect.gameObject.SetActive(true);
        effect.PlayAnimation();
        return effect;
    }

    public void DespawnTapCooldownEffect(TapEffectBase effect)
    {
        Despawn(TapCooldownEffectCacheKey, effect.gameObject);
    }

    public GameObject Spawn(string cacheKey, GameObject prefab)
    {
        GameObject result = CacheManager.GetGameObject(cacheKey);
        if (result == null)
        {
            result = Instantiate(prefab);
            // Names read the prefab name, then the pre-incremented counter: a prefab named Spark
            // created as the third new instance overall becomes Spark_3.
            result.gameObject.name = string.Format("{1}_{0}", ++_generateId, prefab.name);
        }
        return result;
    }

    public void Despawn(string cacheKey, GameObject obj)
    {
        CacheManager.CacheGameObject(cacheKey, obj);
    }

    public void PlayMassCoinEffect(long startTextAmt, long endTextAmt, Action onFinishCb)
    {
        _coinContainer.AnimateNumberChange(startTextAmt, endTextAmt, onFinishCb);
    }
}
