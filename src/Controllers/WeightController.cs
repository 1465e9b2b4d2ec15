/*
 * Picks one item at random, with each item's chance proportional to its Weight; an empty list
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAFEN.Models;
using UnityEngine;

namespace LORVAFEN.Controllers
{
    public class WeightController
    {
        public static IWeightedItem PickWeightedItem(IEnumerable<IWeightedItem> list)
        {
            IWeightedItem result = null;
            float total = list.Sum(x => x.Weight);

            // For example, weights 1 and 3 give a total of 4; a pick of 2.5 passes 1, reaches 4
            // and selects the second item.
            float pick = UnityEngine.Random.Range(0f, total);

            float currentProb = 0;
            foreach (var item in list)
            {
                currentProb += item.Weight;
                if (pick <= currentProb)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }
    }
}
