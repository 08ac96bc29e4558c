/*
 * Holds the ad unit ID for each placement. A lookup returns the first matching entry, so later
 * duplicates of the same placement are never read.
 */
using System.Collections.Generic;
using CalsaLio.Ads.API.Data;
using UnityEngine;

namespace CalsaLio.Ads.Implementation.Configs
{
    public class AdsProviderConfig : ScriptableObject
    {
        [SerializeField] private List<AdPlacementData> placements = new List<AdPlacementData>();

        /// <summary>
        /// Returns null when the placement is not configured.
        /// </summary>
        public AdPlacementData GetAdPlacementData(AdPlacement placement)
        {
            return placements.Find(x => x.Placement == placement);
        }
    }
}
