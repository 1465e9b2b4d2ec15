//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Character Model
    /// </summary>
    [Table("character")]
    public class Character : IDataAccessObject
    {
        #region [ CONST ]
        public const int WilfredCharacterId = 301;
        #endregion

        #region [ METHOD ]
        /// <summary>
        /// Get the correct idle animation
        /// </summary>
        /// <returns></returns>
        public string GetIdleAnimation(bool isBackFacing = false)
        {
            // PrefabType is the raw text of the type column, compared with the CharacterPrefabType
            // constants by exact, case-sensitive match. Thief, Guard, Knowledge, any unknown text
            // and null all fall to the default stand pair. Example: PrefabType "Visitor" with
            // isBackFacing true returns GuestStandIdleBack.
            switch (PrefabType)
            {
                // Wheelchair characters get their own idle pair here. GetWalkAnimation has no such
                // case, so the same character walks with the plain WalkFront or WalkBack.
                case CharacterPrefabType.WheelChairNpc:
                    return isBackFacing ? CharacterAnimation.WheelChairNpcIdleBack : CharacterAnimation.WheelChairNpcIdleFront;
                case CharacterPrefabType.Visitor:
                    return isBackFacing ? CharacterAnimation.GuestStandIdleBack : CharacterAnimation.GuestStandIdleFront;
                // The default keeps the result non-null for any PrefabType, so callers always get
                // a playable state name.
                default:
                    return isBackFacing ? CharacterAnimation.StandIdleBack : CharacterAnimation.StandIdleFront;
            }
        }

        /// <summary>
        /// Get the correct walk animation
        /// </summary>
        /// <returns></returns>
        public string GetWalkAnimation(bool isBackFacing = false)
        {
            // Only Visitor has a dedicated walk pair. Every other prefab type, including
            // WheelChairNpc and a null PrefabType, returns WalkBack when isBackFacing is true and
            // WalkFront otherwise.
            switch (PrefabType)
            {
                case CharacterPrefabType.Visitor:
                    return isBackFacing ? CharacterAnimation.GuestWalkBack : CharacterAnimation.GuestWalkFront;
                default:
                    return isBackFacing ? CharacterAnimation.WalkBack : CharacterAnimation.WalkFront;
            }
        }
        #endregion

        #region [ PROPERTY ]
        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("character_id")]
        public int CharacterId { get; set; }

        /// <summary>
        /// Prefab Type
        /// </summary>
        [Column("type")]
        public string PrefabType { get; set; }

        /// <summary>
        /// CardIcon
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Skin
        /// </summary>
        [Column("skin_name")]
        public string SkinName { get; set; }

        /// <summary>
        /// DialogueSet
        /// </summary>
        [Column("dialog_set_id")]
        public int DialogueSetId { get; set; }
        #endregion
    }

    /// <summary>
    /// String values matched against Character.PrefabType as read from the type column. Stored text
    /// must equal these values exactly, because the switches compare with case-sensitive equality.
    /// </summary>
    public class CharacterPrefabType
    {
        #region [ ENUM ]
        public const string Thief = "Thief";
        public const string Guard = "Guard";
        public const string Knowledge = "Knowledge";
        public const string WheelChairNpc = "WheelChairNpc";
        public const string Visitor = "Visitor";
        #endregion
    }

    /// <summary>
    /// Animation state names kept as strings. The Back or Front suffix marks the facing, and
    /// GetIdleAnimation and GetWalkAnimation pick between the two with isBackFacing.
    /// </summary>
    public class CharacterAnimation
    {
        #region [ ENUM ]
        public const string StandIdleBack = "StandIdleBack";
        public const string StandIdleFront = "StandIdleFront";
        public const string WalkBack = "WalkBack";
        public const string WalkFront = "WalkFront";
        public const string WalkYawnBack = "WalkYawnBack";
        public const string WalkYawnFront = "WalkYawnFront";

        #region [ THIEF ]
        /// <summary>
        /// Thief states. Numbered names are separate states. Steal1 and Steal4 each come as a
        /// BackStart part and a FrontEnd part, while Steal2 and Steal3 are single Back states.
        /// </summary>
        public const string ThiefBattleIdleBack = "ThiefBattleIdleBack";
        public const string ThiefRunBack = "ThiefRunBack";

        public const string ThiefBreakIn1Front = "ThiefBreakIn1Front";
        public const string ThiefBreakIn2Front = "ThiefBreakIn2Front";
        public const string ThiefBreakIn3Front = "ThiefBreakIn3Front";
        public const string ThiefBreakIn4Front = "ThiefBreakIn4Front";

        public const string ThiefAttack1Back = "ThiefAttack1Back";
        public const string ThiefAttack2Back = "ThiefAttack2Back";
        public const string ThiefAttack3Back = "ThiefAttack3Back";
        public const string ThiefAttack4Back = "ThiefAttack4Back";
        public const string ThiefAttack5Back = "ThiefAttack5Back";
        public const string ThiefAttack6Back = "ThiefAttack6Back";

        public const string ThiefSteal1BackStart = "ThiefSteal1BackStart";
        public const string ThiefSteal1FrontEnd = "ThiefSteal1FrontEnd";
        public const string ThiefSteal2Back = "ThiefSteal2Back";
        public const string ThiefSteal3Back = "ThiefSteal3Back";
        public const string ThiefSteal4BackStart = "ThiefSteal4BackStart";
        public const string ThiefSteal4FrontEnd = "ThiefSteal4FrontEnd";

        public const string ThiefCaughtBack = "ThiefCaughtBack";
        public const string ThiefHappyBack = "ThiefHappyBack";

        public const string ThiefCard = "ThiefCard";
        #endregion

        #region [ GUARD ]
        /// <summary>
        /// Guard states, grouped the same way: numbered Block, Injured and Bomb variants are
        /// separate states alongside single-facing actions.
        /// </summary>
        public const string GuardBattleIdleFront = "GuardBattleIdleFront";
        public const string GuardRunFront = "GuardRunFront";

        public const string GuradBlock1Front = "GuradBlock1Front";
        public const string GuradBlock2Front = "GuradBlock2Front";
        public const string GuradBlock3Front = "GuradBlock3Front";

        public const string GuardInjured1Front = "GuardInjured1Front";
        public const string GuardInjured2Front = "GuardInjured2Front";
        public const string GuardInjured3Front = "GuardInjured3Front";
        public const string GuardInjured4Front = "GuardInjured4Front";

        public const string GuardTackleFront = "GuardTackleFront";
        public const string GuardBomb1Front = "GuardBomb1Front";

        public const string GuardThreatFront = "GuardThreatFront";

        public const string GuardWalkFront = "GuardWalkFront";
        public const string GuardWalkBack = "GuardWalkBack";

        public const string GuardWalkieTalkieFront = "GuardWalkieTalkieFront";
        public const string GuardWalkieTalkieBack = "GuardWalkieTalkieBack";

        public const string GuardDefeatedFront = "GuardDefeatedFront";
        #endregion

        #region [ WheelChairNpc ]
        /// <summary>
        /// The values spell NPC in capitals while the constant names use Npc. Reference the
        /// constants so the exact string value is used.
        /// </summary>
        public const string WheelChairNpcIdleFront = "WheelChairNPCIdleFront";
        public const string WheelChairNpcIdleBack = "WheelChairNPCIdleBack";
        #endregion

        #region [ VISITOR ]
        /// <summary>
        /// Visitor set, returned by both lookup methods when PrefabType is Visitor.
        /// </summary>
        public const string GuestWalkFront = "GuestWalkFront";
        public const string GuestStandIdleFront = "GuestStandIdleFront";
        public const string GuestWalkBack = "GuestWalkBack";
        public const string GuestStandIdleBack = "GuestStandIdleBack";
        #endregion

        public const string GachaFront = "GachaFront";
        public const string GiveCashFront = "GiveCashFront";
        #endregion
    }
}
