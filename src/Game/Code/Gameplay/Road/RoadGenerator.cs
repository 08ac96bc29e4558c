/*
 * Keeps a rolling strip of three pooled road segments along +z and fills the ground they cover
 * with trees and lamps. Awake lays the first three segments. After that, every OnRoadCreate event
 * from GameplayCore recycles the oldest segment and appends a new one past the far end.
 * lastPosition, lastTreePosition and lastLampPosition are running z cursors shared by the spawn
 * helpers, and each helper advances its cursor until it catches up with the road's far edge.
 */
namespace Game.Code.Gameplay.Road
{
	using Utilities;
	using UnityEngine;
	using Game.Code.Pool;
	using System.Collections.Generic;
	using UnityEngine.Events;
	using Core;
	using Gameplay.Props;

	public class RoadGenerator : ProtectTheCarSingleton<RoadGenerator>
	{
		public List<RoadSegment> SpawnedRoads { get; private set; }
		private const float ROAD_WIDTH = 4.5f;

		/// <summary>
		/// Z where the next segment starts; once a segment is placed it holds that segment's far
		/// end, which the tree and lamp loops fill up to.
		/// </summary>
		private int lastPosition;
		private int lastLampPosition;
		private bool isRight;
		private bool isStartup;
		private float lastTreePosition;

		public UnityAction OnStartupRoadSpawned;
		public UnityAction<Vector3> OnRoadDespawn;

		private void Awake()
		{
			SpawnedRoads = new List<RoadSegment>();

			SpawnStartupRoad();
			GameplayCore.Instance.OnRoadCreate += AppendRoad;
		}

		private void OnDestroy()
		{
			if (GameplayCore.Instance != null)
			{
				if (!GameplayCore.Instance.IsQuitting)
				{
					GameplayCore.Instance.OnRoadCreate -= AppendRoad;
				}
			}
		}

		private void SpawnStartupRoad()
		{
			// Starting one length behind zero places the three startup segments at -L, 0 and L.
			// With a length of 10 they sit at z -10, 0 and 10, leaving lastPosition at 20.
			lastPosition = -GameplayCore.Instance.GameConfig.RoadSegmentLength;

			isStartup = true;

			for (int i = 0; i < 3; i++)
			{
				GenerateNewSegment();
			}

			OnStartupRoadSpawned?.Invoke();
			isStartup = false;
		}

		private void GenerateNewSegment()
		{
			var newRoadSegment = ObjectPool.Instance.Spawn<RoadSegment>(GameplayCore.Environment.RoadSegment.gameObject);
			newRoadSegment.transform.position = Vector3.forward * lastPosition;
			newRoadSegment.SpawnEnvironment();

			lastPosition += GameplayCore.Instance.GameConfig.RoadSegmentLength;

			if (newRoadSegment.ShouldSpawnLamps())
			{
				SpawnLamps();
			}
			else
			{
				lastLampPosition += GameplayCore.Instance.GameConfig.RoadSegmentLength;
			}

			SpawnTrees();

			SpawnedRoads.Add(newRoadSegment);
		}

		private void SpawnTrees()
		{
			// The tree cursor starts at z 0 and trees are added until it passes the road end. With
			// TreesDensity 2, each step is 0.375 to 0.75.
			while (lastTreePosition < lastPosition)
			{
				var newTrees = ObjectPool.Instance.Spawn<Trees>(GameplayCore.Environment.Trees.gameObject);
				newTrees.Spawn(Vector3.forward * lastTreePosition);
				lastTreePosition += UnityEngine.Random.Range(.75f, 1.5f) * (1.0f / GameplayCore.Instance.GameConfig.TreesDensity);
			}
		}

		private void SpawnLamps()
		{
			while (lastLampPosition < lastPosition)
			{
				// Toggling before each lamp alternates the sides, and the first lamp gets true.
				isRight = !isRight;

				var newLamp = ObjectPool.Instance.Spawn<Gameplay.Environment.Lamp>(GameplayCore.Environment.LampPrefab.gameObject);
				newLamp.transform.position = Vector3.forward * lastLampPosition;
				newLamp.Spawn(isRight);

				lastLampPosition += GameplayCore.Instance.GameConfig.GapBetweenLamps;
			}
		}

		private void AppendRoad()
		{
			ObjectPool.Instance.Despawn(SpawnedRoads[0].gameObject);
			SpawnedRoads.RemoveAt(0);

			// Reports the position of the segment that is now the oldest, then appends one so the
			// count returns to three.
			OnRoadDespawn?.Invoke(SpawnedRoads[0].transform.position);

			GenerateNewSegment();
		}
	}
}
