/*
 * When a power-up point is set and PowerUPCounterClass.CanSpawn allows it, Start spawns one random
 * power-up prefab there as a child; gizmos mark the point.
 */
using UnityEngine;

public class ChallengeInfo : MonoBehaviour
{
	public Transform powerUpPoint;
	public GameObject[] allPowerUps;

	void Start ()
	{
		if (!powerUpPoint)
			return;

		if (PowerUPCounterClass.CanSpawn ()) {
			// The int overload of Random.Range excludes the maximum, so this index is 0 to
			// Length-1.
			var power = Random.Range (0, allPowerUps.Length);
			if (allPowerUps [power]) {
				GameObject p = Instantiate (allPowerUps [power], powerUpPoint.position, Quaternion.identity);
				p.transform.parent = transform;
			}
		}
	}

	void OnDrawGizmos ()
	{
		if (powerUpPoint) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere (powerUpPoint.position, .5f);
		}
	}
}
