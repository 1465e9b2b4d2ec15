/*
 * Maps one row of the map_action table and turns its JSON Param text into slot positions, a list
 * of animation sequences, an optional end animation and a snap offset. LoadJson() passes Param to
 * LoadJson(string), which deserializes it with MiniJSON and needs both a "slots" array and a
 * "sequence" array. StringToVector3 reads each "(x,y,z)" text and ParseAnimationSequence reads
 * each {"animation", "duration"} object. Parsed items are appended to the lists and never cleared,
 * so a second LoadJson call on the same object adds the entries again.
 */
using System.Collections.Generic;
using Melsatra.Data;
using SQLite4Unity3d;
using UnityEngine;
using Facebook.MiniJSON;

namespace LORVAFEN.Models
{
    /// <summary>
    /// The table that holds all the Map Actions that happens for a type of decoration in the map 
    /// </summary>
    [Table("map_action")]
    public class MapAction : IDataAccessObject
    {
        [PrimaryKey]
        [Column("map_action_id")]
        public int MapActionId { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Column("deco_type")]
        public string DecoType { get; set; }

        [Column("param")]
        public string Param { get; set; }

        /// <summary>
        /// Built on first read, so callers never get null. Filled by LoadJson, and only a subclass
        /// can swap the whole list.
        /// </summary>
        [Ignore]
        public List<Vector3> SlotList
        {
            get
            {
                if (_slotList == null)
                {
                    _slotList = new List<Vector3>();
                }

                return _slotList;
            }
            protected set { _slotList = value; }
        }

        /// <summary>
        /// Stays null until SlotList is first read.
        /// </summary>
        private List<Vector3> _slotList;

        /// <summary>
        /// Lazily created like SlotList and filled from the "sequence" array.
        /// </summary>
        [Ignore]
        public List<AnimationSequence> AnimationSequenceList
        {
            get
            {
                if (_animationSequenceList == null)
                {
                    _animationSequenceList = new List<AnimationSequence>();
                }

                return _animationSequenceList;
            }
            protected set { _animationSequenceList = value; }
        }

        private List<AnimationSequence> _animationSequenceList;

        /// <summary>
        /// Stays null when "end" is absent, and is also set to null when "end" is present but fails
        /// to parse.
        /// </summary>
        [Ignore]
        public AnimationSequence EndAnimation { get; set; }

        /// <summary>
        /// Stays at Vector3.zero unless "snap_delta" is present and parses.
        /// </summary>
        [Ignore]
        public Vector3 SnapDelta { get; set; }

        public bool LoadJson()
        {
            return LoadJson(Param);
        }

        public bool LoadJson(string jsonData)
        {
            // An empty Param is rejected before deserializing, so nothing is added to the lists.
            if (string.IsNullOrEmpty(jsonData))
            {
                Debug.LogError("Map Action [" + Name + "] json is null or empty");
                return false;
            }

            // The as-cast gives null when the top-level JSON value is not an object, for example a
            // bare array.
            var jsonObject = Json.Deserialize(jsonData) as Dictionary<string, object>;
            if (jsonObject == null)
            {
                Debug.LogError("Map Action [" + Name + "] param failed to load");
                return false;
            }
            
            //Load slots
            if (!jsonObject.ContainsKey("slots"))
            {
                Debug.LogError("Map Action [" + Name + "] slots key not found");
                return false;
            }

            // MiniJSON returns JSON arrays as List<object>, so any other value type for "slots"
            // ends up here as null.
            var slotsObject = jsonObject["slots"] as List<object>;
            if (slotsObject == null)
            {
                Debug.LogError("Map Action [" + Name + "] parse slots to List<object>, value: " + jsonObject["slots"]);
                return false;
            }

            foreach (var slot in slotsObject)
            {
                // Each slot must be a string such as "(1,2,3)". A JSON number or array would not
                // have that text form and is rejected.
                var slotVector = StringToVector3(slot.ToString());
                if (slotVector.HasValue)
                {
                    SlotList.Add(slotVector.Value);   
                }
                else
                {
                    Debug.LogError("Map Action [" + Name + "] parse slot position failed, value: " + slot);
                    // Slots added before the bad one stay in SlotList, and the sequence, end and
                    // snap delta are not read.
                    return false;
                }
            }   

            //Load sequence
            if (!jsonObject.ContainsKey("sequence"))
            {
                Debug.LogError("Map Action [" + Name + "] sequence key not found");
                return false;
            }

            var sequenceJsonObject = jsonObject["sequence"] as List<object>;
            if (sequenceJsonObject == null)
            {
                Debug.LogError("Map Action [" + Name + "] parse sequence to List<object>, value: " + jsonObject["sequence"]);
                return false;
            }

            string error;
            // A bad sequence item is logged and skipped, unlike a bad slot. The method still goes
            // on and returns true.
            foreach (var sequenceItem in sequenceJsonObject)
            {
                var sequence = ParseAnimationSequence(sequenceItem, out error);
                if (sequence != null)
                {
                    AnimationSequenceList.Add(sequence);
                }
                else
                {
                    Debug.LogError("Map Action [" + Name + "] parse sequence item failed, error: " + error);
                }
            }
            
            //Load end animation
            if (jsonObject.ContainsKey("end"))
            {
                // Assigned even on failure, and then it holds null.
                EndAnimation = ParseAnimationSequence(jsonObject["end"], out error);

                // error is null only after a successful parse.
                if (error != null)
                {
                    Debug.LogError("Map Action [" + Name + "] end animation parse failed, error: " + error);
                }
            }
            
            //Load snap delta
            if (jsonObject.ContainsKey("snap_delta"))
            {
                var snapDelta = StringToVector3(jsonObject["snap_delta"].ToString());
                if (snapDelta.HasValue)
                {
                    SnapDelta = snapDelta.Value;
                }
                else
                {
                    Debug.LogError("Map Action [" + Name + "] snap_delta parse failed, value: " + jsonObject["snap_delta"]);
                }
            }

            // Reached even if sequence items, the end animation or the snap delta failed, because
            // those only log.
            return true;
        }

        /// <summary>
        /// Parses "(x,y,z)" text, for example "(1.5, 0, -2)": the parentheses are stripped, the
        /// text is split on commas into three parts, and each part is parsed to give (1.5, 0, -2).
        /// float.TryParse accepts spaces around each number and uses the current culture's number
        /// format. Text with missing parentheses, other than three parts, or any part that does not
        /// parse returns null.
        /// </summary>
        private static Vector3? StringToVector3(string sVector)
        {
            // Remove the parentheses
            if (sVector.StartsWith ("(") && sVector.EndsWith (")"))
            {
                // Drops the first and last characters. For "()" this leaves "", which splits into
                // one part and so fails the count check.
                sVector = sVector.Substring(1, sVector.Length - 2);
            }
            else
            {
                return null;
            }
 
            // split the items
            string[] sArray = sVector.Split(',');
            if (sArray.Length != 3)
            {
                return null;
            }
 
            // store as a Vector3
            Vector3 result = new Vector3();
            // out writes directly into the struct's x field.
            if (!float.TryParse(sArray[0], out result.x))
            {
                return null;
            }

            if (!float.TryParse(sArray[1], out result.y))
            {
                return null;
            }

            if (!float.TryParse(sArray[2], out result.z))
            {
                return null;
            }
 
            return result;
        }

        /// <summary>
        /// Both keys are required. For {"animation": "a", "duration": 2} the result has Animation
        /// "a" and Duration 2. duration goes through ToString, so a JSON number or a numeric string
        /// both parse. On any failure it returns null and error says why.
        /// </summary>
        private AnimationSequence ParseAnimationSequence(object obj, out string error)
        {
            var dictionaryObj = obj as Dictionary<string, object>;
            if (dictionaryObj == null)
            {
                error = "failed to parse obj to dictionary";
                return null;
            }

            var result = new AnimationSequence();
            if (dictionaryObj.ContainsKey("animation"))
            {
                result.Animation = dictionaryObj["animation"].ToString();
            }
            else
            {
                error = "animation key not found";
                return null;
            }
            
            if (dictionaryObj.ContainsKey("duration"))
            {
                float duration = 0;
                if (float.TryParse(dictionaryObj["duration"].ToString(), out duration))
                {
                    result.Duration = duration;
                }
                else
                {
                    error = "duration key failed to parse to float, value: " + dictionaryObj["duration"];
                    return null;
                }
            }
            else
            {
                error = "duration key not found";
                return null;
            }

            error = null;
            return result;
        }
    }
}
