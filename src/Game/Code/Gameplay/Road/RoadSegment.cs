/*
 * Sizes a pooled road piece to the configured segment length, gives it random road and background
 * material sets, and scatters weighted random props along it. Awake stretches the meshes once, and
 * Refresh swaps materials. SpawnEnvironment places props relative to the segment's own transform,
 * so RoadGenerator sets the position before calling it.
 */
namespace Game.Code.Gameplay.Road
{
	using Gameplay.Props;
	using Pool;
	using UnityEngine;
	using System.Collections.Generic;
	using Utilities;
	using Core;

	public class RoadSegment : MonoBehaviour, IPoolObject
	{
		[SerializeField]
		private MeshRenderer road;
		[SerializeField]
		private MeshRenderer roadConnector;
		[SerializeField]
		private MeshRenderer background;
		[SerializeField]
		private MeshRenderer backgroundConnector;
		[SerializeField]
		private List<MaterialSet> roadSets = new List<MaterialSet>();
		[SerializeField]
		private List<MaterialSet> backgroundSets = new List<MaterialSet>();

		private void Awake()
		{
			// Both meshes are stretched along local y to the segment length plus 0.1 and shifted
			// back by 0.1, so neighbouring segments overlap slightly.
			var size = new Vector3(road.transform.localScale.x, GameplayCore.Instance.GameConfig.RoadSegmentLength + 0.1f, 1);
			var position = Vector3.forward * (GameplayCore.Instance.GameConfig.RoadSegmentLength * 0.5f - 0.1f);

			var backgroundSize = new Vector3(background.transform.localScale.x, GameplayCore.Instance.GameConfig.RoadSegmentLength + 0.1f, 1);

			road.transform.localScale = size;
			road.transform.localPosition = position;

			background.transform.localScale = backgroundSize;
			background.transform.localPosition = position;
		}

		public void Refresh()
		{
			ChangeRoadSet();
			ChangeBackgroundSet();
		}

		private void ChangeRoadSet()
		{
			// The solid material goes to the main mesh and the alpha material to its connector, so
			// both come from the same set.
			var randomSet = roadSets.PickRandom();
			road.sharedMaterial = randomSet.solidMaterial;
			roadConnector.sharedMaterial = randomSet.alphaMaterial;
		}

		private void ChangeBackgroundSet()
		{
			var randomSet = backgroundSets.PickRandom();
			background.sharedMaterial = randomSet.solidMaterial;
			backgroundConnector.sharedMaterial = randomSet.alphaMaterial;
		}

		public void SpawnEnvironment()
		{
            float randomZ = Random.Range(0f, 5f);
            int count = 0;

			// Props start at a random z between 0 and 5 and continue until the segment end or 15
			// props, whichever comes first.
			while (randomZ < GameplayCore.Instance.GameConfig.RoadSegmentLength && count < 15)
            {
				var newSpawnable = ObjectPool.Instance.Spawn<Spawnable>(GameplayCore.Environment.RoadSpawnables.GetWeighted().gameObject);
				
				newSpawnable.Spawn(transform.position + Vector3.forward * randomZ);

				// Each prop advances the cursor by its sprite height plus a fifteenth of the
				// segment length. With a length of 30, that extra gap is 2.
				randomZ += newSpawnable.SpritePlacement.size.y + GameplayCore.Instance.GameConfig.RoadSegmentLength/15f;

				count++;
            }
		}

		public bool ShouldSpawnLamps()
		{
			return true;
		}
	}
}
