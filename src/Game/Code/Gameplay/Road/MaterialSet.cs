/*
 * A serializable pair of a solid and an alpha material.
 */
using UnityEngine;

namespace Game.Code.Gameplay.Road
{
    [System.Serializable]
    public class MaterialSet
    {
        public Material solidMaterial;
        public Material alphaMaterial;
    }
}
