using UnityEngine;

// Handles the mid-track time gates and spawns them into the scene at the correct time
public class TimeGateController : MonoBehaviour {
	// Returns whether the finish line has spawned
	private bool finishGateSpawned;
	public float _FinishDistance;
	// These indices track the stage of the time gates either spawning or being travelled through
	int timeGateIndex, timeGateToSpawnIndex;
	// Handles the moment in distance that each time gate potentially spawns
	float[] _TimeGatesDistances;
	// The in seconds time bonus for travelling under a certain distance
	float[] _TimeGateBonuses;

	/// <summary>
	/// Must be called before OnDistanceTravelled, which reads both arrays without a null check.
	/// </summary>
	public void Init(float finishDistance, float[] timeGatesDistances, float[] timeGateBonuses){
		finishGateSpawned = false;
		_FinishDistance = finishDistance;
		_TimeGatesDistances = timeGatesDistances;
		_TimeGateBonuses = timeGateBonuses;
		timeGateIndex = 0;
		timeGateToSpawnIndex = 0;
	}
	// Each frame updates it's own distance and updates the respective times and rewards
	public void OnDistanceTravelled(float distance){
		if (!finishGateSpawned) {
			// The finish gate is placed 500 units ahead of the car, so it is spawned once when the
			// car is within 500 of the finish, and the race only ends on a later frame once the
			// car reaches it.
			if ((distance + 500) >= _FinishDistance) {
				//Spawns the finish gate if necessary
				SpawnGate (_FinishDistance, GameController.instance.TimeGate, true);
				finishGateSpawned = true;
			}
		} else if (distance >= _FinishDistance) {
			GameController.instance.FinishGame();
		}

		// Only one gate spawns per frame, 500 units ahead; the distances are assumed ascending, so
		// a gate spawns before the car reaches it.
		if (timeGateToSpawnIndex < _TimeGatesDistances.Length && (distance + 500) > _TimeGatesDistances[timeGateToSpawnIndex]) { 
			SpawnGate(_TimeGatesDistances[timeGateToSpawnIndex], GameController.instance.TimeGate, false);
			timeGateToSpawnIndex++;
		}
		// Gates leave the in-use queue in the order they entered it, so this assumes the gate
		// being passed is the oldest one in use, which holds only while gates are spawned and
		// passed in the same order.
		if (timeGateIndex < _TimeGatesDistances.Length && distance >= _TimeGatesDistances [timeGateIndex]) {
			GameController.instance.timeGatesPool.Enqueue(GameController.instance.timeGatesPoolInUse.Dequeue());
			// The bonus array is indexed like the distance array, so it must be at least as long.
			GameController.instance.gameTime += _TimeGateBonuses [timeGateIndex];
			GameInterface.instance.ShowFloatingTextTimer (((int)_TimeGateBonuses [timeGateIndex]).ToString ());
			timeGateIndex++;
		}
	}
		
	void SpawnGate(float distance, GameObject gatePrefab, bool finish){
		// Gets the spawning position
		Vector3 playerCarPosition = new Vector3 (GameController.instance.StartPlayerCarPosition, 0, 0);
		// Track distance is scaled by 1.33 to world units, e.g. a gate at distance 300 sits 399
		// units right of the start position.
		Vector3 gateCarPosition = playerCarPosition + Vector3.right * distance * 1.33f; 
		// Enqueues the gate (line or timer)
		GameObject spawnGate;
		// Pooled gates are reused before any new instance is made; either way the gate goes to the
		// back of the in-use queue.
		if (GameController.instance.timeGatesPool.Count == 0) {
			spawnGate = (GameObject)Instantiate (gatePrefab, gateCarPosition, Quaternion.identity);
			GameController.instance.timeGatesPoolInUse.Enqueue (spawnGate);
		} else {
			spawnGate = GameController.instance.timeGatesPool.Dequeue ();
			spawnGate.transform.position = gateCarPosition;
			GameController.instance.timeGatesPoolInUse.Enqueue (spawnGate);
		}
		// Finish line has a different rotation
		if (finish) {
			// A pooled gate may have been a finish line before, so the rotation is always reset.
			spawnGate.transform.eulerAngles = new Vector3 (0, 180, 0);
			spawnGate.transform.Find ("Plane").gameObject.SetActive (true);
		} else {
			spawnGate.transform.eulerAngles = new Vector3 (0, 0, 0);
		}
	}

}
