/*
 * Describes a cutscene as a type string plus a map from bracketed content keys to integer ids,
 * with an optional callback for when it finishes. Callers set the type with SetCutsceneType, fill
 * slots with SetContent using CutsceneContentType keys, and read them back with GetContent.
 * ClearContent empties the map so one instance can be refilled. The constant classes below supply
 * the type names, action names and content keys.
 */
using System;
using System.Collections.Generic;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Models
{
    public class Cutscene
    {
        #region [ PRIVATE VAR ]
        /// <summary>
        /// Stays null until ContentDictionary is first read, which creates it.
        /// </summary>
        private Dictionary<string,int> _contentDictionary;
        #endregion

        #region [ PROPERTY ]
        /// <summary>
        /// Type of cutscene
        /// </summary>
        public string Type { get; protected set; }

        /// <summary>
        /// key and ID
        /// </summary>
        public Dictionary<string,int> ContentDictionary
        {
            get
            {
                // Creating the map on demand lets every method use ContentDictionary without its
                // own null check.
                if(_contentDictionary == null)
                {
                    _contentDictionary = new Dictionary<string, int>();
                }
                return _contentDictionary;
            }
        }

        /// <summary>
        /// callback when cutscene finishes
        /// </summary>
        public Action OnFinishCb { get; set; }
        #endregion

        #region [ METHOD ]
        /// <summary>
        /// Set cutscene type
        /// </summary>
        /// <param name="type"></param>
        public void SetCutsceneType(string type)
        {
            Type = type;
        }

        /// <summary>
        /// Sets a content
        /// </summary>
        /// <param name="contentType"> may also be called field</param>
        /// <param name="id"></param>
        public void SetContent(string contentType, int id)
        {
            // Inserting a placeholder and then assigning makes this an insert-or-replace.
            // SetContent("[Thief]", 5) followed by SetContent("[Thief]", 7) leaves one entry
            // holding 7.
            if(!ContentDictionary.ContainsKey(contentType))
            {
                ContentDictionary.Add(contentType, 0);
            }

            ContentDictionary[contentType] = id;
        }

        /// <summary>
        /// Clears content
        /// </summary>
        public void ClearContent()
        {
            ContentDictionary.Clear();
        }

        /// <summary>
        /// Get the ID of a specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        internal int GetContent(string key)
        {
            if(ContentDictionary.ContainsKey(key))
            {
                return ContentDictionary[key];
            }

            // Missing keys read as 0, so a caller cannot tell an unset slot from one explicitly
            // set to 0.
            return 0;
        }
        #endregion
    }

    public class CutsceneType
    {
        #region [ CONST ]
        public const string ThiefEnter = "ThiefEnter";
        public const string ThiefProceed = "ThiefProceed";
        public const string ThiefEncounterGuard = "ThiefEncounterGuard";
        public const string ThiefGuardBattle = "ThiefGuardBattle";
        public const string ThiefTakeArtifact = "ThiefTakeArtifact";
        public const string ThiefArrested = "ThiefArrested";
        public const string ThiefProceedToArtifact = "ThiefProceedToArtifact";
        public const string ThiefCard = "ThiefCard";

        public const int ThiefWinBranch = 1;
        public const int ThiefLoseBranch = 2;
        #endregion
    }

    public class CutsceneAction
    {
        #region [ CONST ]
        public const string LoadGuards = "LoadGuards";
        public const string CheckGuards = "CheckGuards";
        public const string LoadArtifact = "LoadArtifact";
        #endregion
    }

    public class CutsceneContentType
    {
        #region [ CONST ]
        /// <summary>
        /// Keys for ContentDictionary. The square brackets are part of each key, so lookups must
        /// use these constants or the exact bracketed text.
        /// </summary>
        public const string Thief = "[Thief]";
        public const string Guard1 = "[Guard1]";
        public const string Guard2 = "[Guard2]";
        public const string DefendGuard = "[DefendGuard]";
        public const string StolenArtifact = "[Artifact]";

        public const string IsWallArtifact = "[IsWallArtifact]";
        public const string AttackType = "[AttackType]";
        public const string StealType = "[StealType]";
        public const string BreakInType = "[BreakInType]";
        #endregion
    }
}
