using System.Collections.Generic;
using Game.Code.Gameplay.Player;
using Game.Code.Pool;
using Game.Code.Utilities;
using UnityEngine;

namespace Game.Code.Gameplay.Cars
{
    /// <summary>
    /// Pooled trigger that moves the car one lane or one position; the direction is picked on
    /// spawn among the moves that keep the car on the road.
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class Turn : MonoBehaviour, IPoolObject
    {
        private Collider turnCollider;

        public MovementType TurnDirection { get; private set; }

        private void Awake()
        {
            turnCollider = GetComponent<Collider>();
        }

        public void Refresh()
        {
            turnCollider.enabled = true;

            var car = PlayerController.Instance.Car;
            var moves = new List<MovementType>();
            if (car.CurrentLine != LineType.Left)
            {
                moves.Add(MovementType.Left);
            }
            if (car.CurrentLine != LineType.Right)
            {
                moves.Add(MovementType.Right);
            }
            moves.Add(car.CurrentPosition == PositionType.Bottom ? MovementType.Forward : MovementType.Backward);

            TurnDirection = moves.PickRandom();
        }

        public void DisableCollider()
        {
            turnCollider.enabled = false;
        }
    }
}
