/*
 * String constants for translation. They hold language codes, including one for cheat testing, and
 * bracketed tokens such as [Amount], [Name] and [NEW_LINE] that are looked up inside translated
 * text.
 */
using Melsatra.Utils;
using UnityEngine;
using LORVAFEN.Service;
using SQLite4Unity3d;

namespace LORVAFEN.Models
{
    public class Translation
    {
        public const string CheatTestLanguage = "CheatTestLanguage";
        public const string ENG = "ENG";
        public const string ZH = "ZH";
        public const string CH = "CH";
        public const string KO = "KO";
        public const string JP = "JP";
        public const string DE = "DE";
        public const string FR = "FR";

        /// <summary>
        /// Each key keeps its square brackets inside the string, so matching text must include the
        /// brackets to find it.
        /// </summary>
        public const string AmountKey = "[Amount]";
        public const string NextAmountKey = "[NextAmount]";
        public const string NameKey = "[Name]";
        public const string ColorKey = "[Color]";
        public const string TipKey = "[Tip]";
        public const string NewLineKey = "[NEW_LINE]";
        public const string AuctionCurrentPageKey = "[CurrentPage]";
        public const string AuctionTotalPageKey = "[TotalPage]";

    }
}
