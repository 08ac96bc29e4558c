using UnityEngine;

namespace Game.Code.Gameplay.Player
{
    /// <summary>
    /// The car's shadow, hidden while the car is wrecked.
    /// </summary>
    public class Shadow : MonoBehaviour
    {
    }
}
