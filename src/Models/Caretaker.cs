//This file is auto-generated. Do not manually modify this file as your changes will be overwritten.
using System.Collections.Generic;
using SQLite4Unity3d;
using UnityEngine;
using Melsatra.Data;

namespace LORVAFEN.Models
{
    /// <summary>
    /// Caretaker Model
    /// </summary>
    [Table("caretaker")]
    public class Caretaker : ICaretaker, IDataAccessObject
    {
        #region [ PRIVATE VAR ]
        /// <summary>
        /// The library maps only properties that have both a getter and a setter, so
        /// CaretakerSkillList has no column and is never loaded from the table.
        /// </summary>
        private List<int> _caretakerSkillList;
        #endregion
    
        #region [ PROPERTY ]
        /// <summary>
        /// CaretakerSkillList
        /// </summary>
        public List<int> CaretakerSkillList
        {
            get
            {
                // The list is created on first read, so callers never get null. There is no
                // setter, so the list can only be changed in place.
                if(_caretakerSkillList == null)
                {
                    _caretakerSkillList = new List<int>();
                }
                return _caretakerSkillList;
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        [Column("caretaker_id")]
        public int CaretakerId { get; set; }

        /// <summary>
        /// Rarity
        /// </summary>
        [Column("rarity")]
        public int Rarity { get; set; }

        /// <summary>
        /// CaretakerType 1
        /// </summary>
        [Column("type1")]
        public string Type1 { get; set; }

        /// <summary>
        /// CaretakerType 2
        /// </summary>
        [Column("type2")]
        public string Type2 { get; set; }

        /// <summary>
        /// Caretaker character id reference
        /// </summary>
        [Column("character_id")]
        public int CharacterId { get; set; }

        /// <summary>
        /// ability_stat
        /// </summary>
        [Column("abiltiy_stat")]
        public int AbilityStat { get; set; }

        /// <summary>
        /// PresentType
        /// </summary>
        [Column("present_type")]
        public string PresentType { get; set; }

        /// <summary>
        /// EventId
        /// </summary>
        [Column("event_id")]
        public int EventId { get; set; }
    

        /// <summary>
        /// FavoritePresentIcon
        /// </summary>
        [Column("favorite_present_icon")]
        public string FavoritePresentIcon { get; set; }

        /// <summary>
        /// CanGacha
        /// </summary>
        [Column("can_gacha")]
        public bool CanGacha { get; set; }
        #endregion
    }

    /// <summary>
    /// These values are compared with the Type1 and Type2 string columns, so they must match the
    /// stored text, case included.
    /// </summary>
    public class CaretakerType
    {
        #region [ CONST ]
        public const string Buyer = "Buyer";
        public const string Seller = "Seller";
        public const string Seeker = "Seeker";
        public const string Guard = "Guard";
        #endregion
    }
}
