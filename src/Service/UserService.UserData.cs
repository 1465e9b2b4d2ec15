/*
 * Adds to UserService the player's profile and balances, tutorial flags, map trends, visitor
 * picking and a translation helper. One UserData row is loaded lazily and cached; setters change
 * that row and usually call Save, and name, character, layout and currency changes raise
 * PropertyChanged so bound views refresh. Currency can be stored at once but held in a buffer that
 * keeps it out of the shown and spendable balance until MoveBufferToMain releases it. Tutorial,
 * trend and visitor tables are read from Connection once and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Service
{
    public partial class UserService
    {
        //Currency amounts already stored but not yet shown, until their gain effect finishes
        private readonly Dictionary<Currency, long> _currencyBuffer = new Dictionary<Currency, long>();

        #region UserData

        /// <summary>
        /// Caches the first user_data row; if the table is empty it stays null and the query
        /// repeats on the next read, so members that dereference it need a user to exist first.
        /// </summary>
        private UserData UserData
        {
            get
            {
                if (_userData == null)
                {
                    _userData = Connection.Table<UserData>().FirstOrDefault();
                }

                return _userData;
            }
        }

        public bool NeedCreateUser()
        {
            return UserData == null;
        }

        /// <summary>
        /// Returns false and changes nothing when a user exists; otherwise builds the row with the
        /// default layout, current UTC time and a random thief timer between the steal bounds, then
        /// calls Create on it.
        /// </summary>
        public bool CreateUser(string name)
        {
            if (UserData != null)
            {
                return false;
            }

            _userData = new UserData
            {
                Name = name, LayoutId = DefaultMapLayoutId, SignOutTime = DateTime.UtcNow,
                SpawnThiefRemainTime = UnityEngine.Random.Range(StealMinInterval, StealMaxInterval),
            };
            _userData.Create();

            return true;
        }

        public DateTime SignOutTime => UserData.SignOutTime;

        /// <summary>
        /// With save false only the cached row changes, leaving the write to a later Save.
        /// </summary>
        public void UpdateSignOut(bool save)
        {
            UserData.SignOutTime = DateTime.UtcNow;
            if (save)
            {
                UserData.Save();
            }
        }

        public string UserName => UserData.GetName();

        public int UserCharacterId => UserData.CharacterId;

        public void SetUserName(string name)
        {
            UserData.Name = name;
            UserData.Save();
            this.RaisePropertyChanged(nameof(UserName), PropertyChanged);
        }

        public void SetUserCharacter(int characterId)
        {
            UserData.CharacterId = characterId;
            UserData.Save();
            this.RaisePropertyChanged(nameof(UserCharacterId), PropertyChanged);
        }

        public void SetUserMuseum(int layoutId)
        {
            UserData.LayoutId = layoutId;
            UserData.Save();
            this.RaisePropertyChanged(nameof(CurrentLayoutId), PropertyChanged);
        }

        #endregion

        #region Currency

        /// <summary>
        /// Shown amount is stored minus buffered: 150 stored with 50 buffered reads 100.
        /// </summary>
        public long UserCoin => UserData.Coin - GetBuffer(Currency.Coin);

        public long UserGem => UserData.Gem - GetBuffer(Currency.Gem);

        public long UserCash => UserData.Cash - GetBuffer(Currency.Cash);

        public long UserTicket => UserData.Ticket - GetBuffer(Currency.Ticket);

        public long UserToken => UserData.Token;

        public long UserVisitorMeter => UserData.VisitorMeter;

        /// <summary>
        /// Stores and announces at once, with no buffering, so the shown balance changes
        /// immediately.
        /// </summary>
        public void GainCurrency(Currency curr, long amount)
        {
            SetStoredAmount(curr.ToString(), GetStoredAmount(curr.ToString()) + amount);
            UserData.Save();
            RaiseCurrencyChanged(curr.ToString());
        }

        /// <summary>
        /// Stores the amount right away, so it is kept even though the in-memory buffer is lost on
        /// restart, but adds it to the buffer too and raises nothing: 100 coins plus 50 buffered
        /// keeps UserCoin at 100 until MoveBufferToMain.
        /// </summary>
        public void AddToBuffer(Currency curr, long amount)
        {
            _currencyBuffer[curr] = GetBuffer(curr) + amount;
            SetStoredAmount(curr.ToString(), GetStoredAmount(curr.ToString()) + amount);
            UserData.Save();
        }

        public void MoveBufferToMain(Currency curr, long amount)
        {
            // Clamping at 0 means releasing more than is buffered, say 80 of 50, just empties the
            // buffer instead of making it negative.
            _currencyBuffer[curr] = Math.Max(0, GetBuffer(curr) - amount);
            RaiseCurrencyChanged(curr.ToString());
        }

        /// <summary>
        /// Compares with the shown balance, so buffered amounts cannot be spent yet: 150 stored
        /// with 50 buffered cannot pay 120.
        /// </summary>
        public bool CanSpend(string currency, long amount)
        {
            return GetUserAmount(currency) >= amount;
        }

        /// <summary>
        /// Returns false with no change when short; with save false the deduction stays in memory
        /// until something else saves.
        /// </summary>
        public bool Spend(string currency, long amount, bool save = true)
        {
            if (!CanSpend(currency, amount))
            {
                return false;
            }

            SetStoredAmount(currency, GetStoredAmount(currency) - amount);
            if (save)
            {
                UserData.Save();
            }
            RaiseCurrencyChanged(currency);

            return true;
        }

        /// <summary>
        /// Returns the shortfall, never below 0: cost 300 with 120 available needs 180, with 500
        /// available needs 0.
        /// </summary>
        public long GetNeededAmount(string currency, long cost)
        {
            return Math.Max(0, cost - GetUserAmount(currency));
        }

        private long GetBuffer(Currency curr)
        {
            return _currencyBuffer.ContainsKey(curr) ? _currencyBuffer[curr] : 0;
        }

        private long GetUserAmount(string currency)
        {
            Currency curr;
            // Only names that parse as a Currency have a buffer, so Token and VisitorMeter use the
            // stored amount as is.
            return GetStoredAmount(currency) - (Enum.TryParse(currency, out curr) ? GetBuffer(curr) : 0);
        }

        private long GetStoredAmount(string currency)
        {
            switch (currency)
            {
                case "Coin": return UserData.Coin;
                case "Gem": return UserData.Gem;
                case "Cash": return UserData.Cash;
                case "Ticket": return UserData.Ticket;
                case "Token": return UserData.Token;
                case "VisitorMeter": return UserData.VisitorMeter;
            }

            // Unknown names log an error and count as 0, so any positive cost in them cannot be
            // paid; SetStoredAmount ignores them.
            Debug.LogError("Unknown currency: " + currency);
            return 0;
        }

        private void SetStoredAmount(string currency, long amount)
        {
            switch (currency)
            {
                case "Coin": UserData.Coin = amount; break;
                case "Gem": UserData.Gem = amount; break;
                case "Cash": UserData.Cash = amount; break;
                case "Ticket": UserData.Ticket = amount; break;
                case "Token": UserData.Token = amount; break;
                case "VisitorMeter": UserData.VisitorMeter = amount; break;
            }
        }

        private void RaiseCurrencyChanged(string currency)
        {
            // Builds the property name from the currency, so Coin raises UserCoin; each currency
            // name needs a matching User-prefixed property.
            this.RaisePropertyChanged("User" + currency, PropertyChanged);
        }

        #endregion

        #region Tutorial

        public long TutorialGiveCoin => GeneralConfig.TutorialGiveCoin;
        public int TutorialAuctionId => GeneralConfig.TutorialAuctionId;
        public int TutorialGainCaretakerId => GeneralConfig.TutorialGainCaretakerId;
        public long TutorialLoanCoin => GeneralConfig.TutorialLoanCoin;
        public int TutorialRequestId => GeneralConfig.TutorialRequestId;
        public int TutorialArtifactId => GeneralConfig.TutorialArtifactId;
        public int TutorialThiefId => GeneralConfig.TutorialThiefId;
        public int TutorialLayoutId => GeneralConfig.TutorialLayoutId;

        public List<int> TutorialArtifactList
        {
            get
            {
                if (_tutorialArtifactList == null)
                {
                    // Parses the comma list once and caches it: "3, 5,,7" gives 3, 5 and 7, a null
                    // setting gives an empty list, and a non-numeric entry makes int.Parse throw.
                    _tutorialArtifactList = (GeneralConfig.TutorialArtifactList ?? string.Empty)
                        .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(x => int.Parse(x.Trim())).ToList();
                }

                return _tutorialArtifactList;
            }
        }

        /// <summary>
        /// True only when every bit of flag is set: with bits 0101 stored, 0100 is true but 0110 is
        /// false.
        /// </summary>
        public bool HasTutorialFlag(TutorialFlag flag)
        {
            return ((TutorialFlag)UserData.TutorialFlags & flag) == flag;
        }

        /// <summary>
        /// The flag is saved before TrackFinishTutorial runs; clearing or resetting flags reports
        /// nothing.
        /// </summary>
        public void SetTutorialFlag(TutorialFlag flag)
        {
            UserData.TutorialFlags |= (int)flag;
            UserData.Save();
            TrackFinishTutorial(flag);
        }

        public void UnsetTutorialFlag(TutorialFlag flag)
        {
            UserData.TutorialFlags &= ~(int)flag;
            UserData.Save();
        }

        public void ResetAllTutorialFlags()
        {
            UserData.TutorialFlags = 0;
            UserData.Save();
        }

        public Tutorial GetTutorial(string tutorialFlag)
        {
            if (_tutorialDict == null)
            {
                // ToDictionary throws if two tutorials share a flag; a flag not in the table
                // returns null.
                _tutorialDict = Connection.Table<Tutorial>().ToDictionary(x => x.TutorialFlag);
            }

            return _tutorialDict.ContainsKey(tutorialFlag) ? _tutorialDict[tutorialFlag] : null;
        }

        public List<TutorialTooltipDialogue> GetTutorialTooltipDialogueList(string tutorialFlag)
        {
            if (_tutorialTooltipDialogueDict == null)
            {
                // Groups dialogue rows by flag and sorts each group by TooltipIndex once; an
                // unknown flag gets a new empty list on each call.
                _tutorialTooltipDialogueDict = Connection.Table<TutorialTooltipDialogue>().GroupBy(x => x.TutorialFlag)
                    .ToDictionary(x => x.Key, x => x.OrderBy(y => y.TooltipIndex).ToList());
            }

            return _tutorialTooltipDialogueDict.ContainsKey(tutorialFlag) ? _tutorialTooltipDialogueDict[tutorialFlag] : new List<TutorialTooltipDialogue>();
        }

        #endregion

        #region Trend

        public float TrendMinTime => GeneralConfig.TrendMinTime;

        public float TrendMaxTime => GeneralConfig.TrendMaxTime;

        public UserMapTrend CurrentMapTrend
        {
            get
            {
                if (_userMapTrendDictionary == null)
                {
                    _userMapTrendDictionary = Connection.Table<UserMapTrend>().ToDictionary(x => x.LayoutId);
                }

                // Looks up again only when the layout differs from the cached trend's; a layout
                // with no row gets one created and added to the cache, so switching to a new
                // layout 2 creates its row on first read.
                if (_currentMapTrend == null || _currentMapTrend.LayoutId != CurrentLayoutId)
                {
                    if (!_userMapTrendDictionary.ContainsKey(CurrentLayoutId))
                    {
                        var userMapTrend = new UserMapTrend { LayoutId = CurrentLayoutId };
                        userMapTrend.Create();
                        _userMapTrendDictionary.Add(CurrentLayoutId, userMapTrend);
                    }

                    _currentMapTrend = _userMapTrendDictionary[CurrentLayoutId];
                }

                return _currentMapTrend;
            }
        }

        #endregion

        #region Visitor

        public int MaxCustomerCount => (int)GetUserMuseumUpgrade(MuseumUpgradeType.MuseumUpgradeId).Amount;

        /// <summary>
        /// Draws a new random time on every read.
        /// </summary>
        public float CustomerSpawnTime => UnityEngine.Random.Range(GeneralConfig.MinEntranceTime, GeneralConfig.MaxEntranceTime);

        public Visitor GenerateVisitor()
        {
            if (_visitorList == null)
            {
                _visitorList = Connection.Table<Visitor>().ToList();
            }

            // The visitor table is cached, but the level filter runs on every call, so newly
            // reached levels add visitors.
            _visitorPool = _visitorList.Where(x => x.Level <= CurrentMuseumLevel).ToList();
            if (_visitorPool.Count == 0)
            {
                return null;
            }

            // Weighted pick: chances 1 and 3 total 4, and a roll of 2.5 leaves 1.5 after the first
            // and -1.5 after the second, so the second is chosen. If every chance is 0 the roll is
            // 0 and the first visitor wins.
            float pick = UnityEngine.Random.Range(0f, _visitorPool.Sum(x => x.EntranceChance));
            foreach (var visitor in _visitorPool)
            {
                pick -= visitor.EntranceChance;
                if (pick <= 0f)
                {
                    return visitor;
                }
            }

            // Reached only if float rounding leaves the roll above 0 after the loop, so a
            // non-empty pool always yields a visitor.
            return _visitorPool[_visitorPool.Count - 1];
        }

        #endregion

        #region Translation

        /// <summary>
        /// With isPlural it looks up the key plus s first and falls back to the plain key when that
        /// gives an empty string, so Coin tries Coins, then Coin; upper-casing comes last.
        /// </summary>
        public string GetTranslatedText(string key, bool isPlural, bool isUpper)
        {
            string text = isPlural ? GetTranslatedText(key + "s") : string.Empty;
            if (text.Length == 0)
            {
                text = GetTranslatedText(key);
            }

            return isUpper ? text.ToUpper() : text;
        }

        #endregion
    }
}
