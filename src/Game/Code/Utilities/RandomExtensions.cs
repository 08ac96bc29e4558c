using System.Collections.Generic;
using Game.Code.Gameplay.Props;
using UnityEngine;

namespace Game.Code.Utilities
{
    public static class RandomExtensions
    {
        public static T PickRandom<T>(this List<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Picks a prop with a chance of its weight over the sum of all weights.
        /// </summary>
        public static Spawnable GetWeighted(this List<WeightedSpawnable> list)
        {
            float total = 0;
            list.ForEach(x => total += x.Weight);

            float roll = Random.Range(0f, total);
            foreach (var item in list)
            {
                roll -= item.Weight;
                if (roll <= 0)
                {
                    return item.Spawnable;
                }
            }
            return list[list.Count - 1].Spawnable;
        }
    }
}
