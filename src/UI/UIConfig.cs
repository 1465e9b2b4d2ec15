/*
 * Holds inspector-assigned prefabs, sprites, colours and style tables for the UI, and turns names
 * into the entries to use. The string-keyed tables are searched by a linear scan that returns the
 * first matching entry or null. Currency helpers map the case-sensitive cost types "Coin", "Gem"
 * and "Cash" to a sprite, a text colour or an icon name. "Video" has an icon only.
 */
using LORVAFEN.Services;
using LORVAFEN.Views;
using UnityEngine;

namespace LORVAFEN.UI
{
    public class UIConfig : MonoBehaviour
    {
        /// <summary>
        /// Public fields on a MonoBehaviour are serialized, so these prefabs are assigned on the
        /// component in the scene or prefab.
        /// </summary>
        public CollectionCell CollectionCellPrefab;
        public CollectionBar CollectionBarPrefab;
        public GameObject CollectionContentPrefab;
        public AvatarCell AvatarCellPrefab;
        public CollectionUnlockInfo CollectionUnlockInfoPrefab;

        public CaretakerElementView CaretakerElementViewPrefab;
        public IapStoreElementView IapStoreElementViewPrefab;
        public IapStoreBundleElementView IapStoreBundleElementViewPrefab;

        public GameObject DividerPrefab;

        // icon
        public TrendIconConfig[] TrendIconConfigArray;
        public JobIconConfig[] JobIconConfigArray;

        // collection, achieve
        public CollectionBarConfig[] CollectionBarConfigArray;

        // button
        public ButtonColorConfig[] ButtonColorConfigArray;

        // shop
        public ShopBundleCellConfig[] ShopCellBundleConfigArray;

        /// <summary>
        /// These getters return icon names rather than sprites, and GetGainCurrencyIconName is what
        /// hands them out.
        /// </summary>
        public string GainCoinIcon
        {
            get { return "icon_shop_201"; }
        }

        public string GainGemIcon
        {
            get { return "icon_shop_101"; }
        }

        public string GainCashIcon
        {
            get { return "icon_shop_cash"; }
        }

        /// <summary>
        /// The four sprites back GetCurrencyIcon and the three colours back GetCurrencyColor, so no
        /// colour field exists for "Video".
        /// </summary>
        public Sprite SpriteCoinIcon;
        public Sprite SpriteGemIcon;
        public Sprite SpriteCashIcon;
        public Sprite SpriteVideoIcon;
        public Color ColorCoinText;
        public Color ColorGemText;
        public Color ColorCashText;

        /// <summary>
        /// Compares trend with each entry's Name by ordinal string equality, so with duplicate
        /// names the earliest array entry wins and an unknown trend yields null.
        /// </summary>
        public TrendIconConfig GetTrendIconConfig(string trend)
        {
            foreach (var config in TrendIconConfigArray)
            {
                if(trend == config.Name)
                {
                    return config;
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match scan as the trend lookup, over JobIconConfigArray.
        /// </summary>
        public JobIconConfig GetJobIconConfig(string job)
        {
            foreach (var config in JobIconConfigArray)
            {
                if (job == config.Name)
                {
                    return config;
                }
            }
            return null;
        }

        /// <summary>
        /// Unknown or differently cased types such as "coin" return null, so callers must handle a
        /// missing sprite.
        /// </summary>
        public Sprite GetCurrencyIcon(string costType)
        {
            switch (costType)
            {
                case "Coin":
                    return SpriteCoinIcon;
                case "Gem":
                    return SpriteGemIcon;
                case "Cash":
                    return SpriteCashIcon;
                case "Video":
                    return SpriteVideoIcon;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Anything other than the three listed types, "Video" included, falls back to white text.
        /// </summary>
        public Color GetCurrencyColor(string costType)
        {
            switch (costType)
            {
                case "Coin":
                    return ColorCoinText;
                case "Gem":
                    return ColorGemText;
                case "Cash":
                    return ColorCashText;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// "Video" and unknown types return null because only three gain icon names exist.
        /// </summary>
        public string GetGainCurrencyIconName(string type)
        {
            switch (type)
            {
                case "Coin":
                    return GainCoinIcon;
                case "Gem":
                    return GainGemIcon;
                case "Cash":
                    return GainCashIcon;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds a shop cell style by its Name in ShopCellBundleConfigArray, returning the first
        /// match or null.
        /// </summary>
        public ShopBundleCellConfig GetProductFrameStyle(string name)
        {
            foreach (var config in ShopCellBundleConfigArray)
            {
                if (name == config.Name)
                {
                    return config;
                }
            }
            return null;
        }


        /// <summary>
        /// Serializable so arrays of these entries can be edited in the inspector on this
        /// component.
        /// </summary>
        [System.Serializable]
        public class TrendIconConfig
        {
            public string Name;
            public Sprite Icon;
            public Sprite IconSmall;
            public Color ColorBase;
            public Color ColorHighlight;
            public Color ColorOutline;
            public Color ColorSmallIcon;

            public Sprite StarEffectSprite;
        }

        [System.Serializable]
        public class JobIconConfig
        {
            public string Name;
            public Sprite Icon;
            public Color ColorBase;
            public Color ColorHighlight;
            public Color ColorFrame;
        }

        [System.Serializable]
        public class CollectionBarConfig
        {
            public string Name;
            public Sprite ImageBarBg;
            public Color ColorBarBg;
            public Sprite ImageStarFrame;
        }

        /// <summary>
        /// None is the first member, so default(UIButtonColor) and new entries start as None.
        /// </summary>
        public enum UIButtonColor
        {
            None,
            Green,
            Red,
            Grey,
            Blue,
            Purple,
            Orange,
            Yellow
        }

        /// <summary>
        /// Keyed by the UIButtonColor enum instead of a string, so the entry names cannot be
        /// misspelt.
        /// </summary>
        [System.Serializable]
        public class ButtonColorConfig
        {
            public UIButtonColor Name;
            public Color ColorFrame;
            public Color ColorBase;
            public Color ColorHighlight;
        }

        [System.Serializable]
        public class ShopBundleCellConfig
        {
            public string Name;
            public Sprite ImageFrameBg;
            public Sprite ImageFrameBg2;
            public Color TextHighlightColor;
            public Color TextCurrencyColor;
        }

        // character

        public UICharacter UIThiefCharacterPrefab;
        /// <summary>
        /// The UI prefabs are UICharacter components and the map prefabs below are MapCharacter
        /// components, one of each per kind of character.
        /// </summary>
        public UICharacter UIGuardCharacterPrefab;
        public UICharacter UIKnowledgeCharacterPrefab;
        public UICharacter UIWheelChairNpcCharacterPrefab;

        public MapCharacter MapThiefCharacterPrefab;
        public MapCharacter MapGuardCharacterPrefab;
        public MapCharacter MapKnowledgeCharacterPrefab;
        public MapCharacter MapWheelchairNpcPrefab;
        public MapCharacter MapVisitorPrefab;
    }
}
