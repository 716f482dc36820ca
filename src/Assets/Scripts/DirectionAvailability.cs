/*
 * Counts trigger overlaps per tag (Checkpoint, Obstacle, Water, Bridge) so the owner can tell what
 * it currently overlaps, and probes the ground beneath it with a downward sphere cast. Enter
 * events add to a count and exit events subtract, never going below zero; both are ignored while
 * the game is paused. Restart zeroes all counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirectionAvailability : MonoBehaviour {

	public int obstacleCollision;
	public int waterCollision;
	public int bridgeCollision;
	public int movingBridgeCollision;
	public int checkpoint;

	public Collider lastTriggeredWaterCollider { get; private set; }


	public List<GameObject> bridgeGO;

	RaycastHit hit;
	Vector3 vectorDown;
	RaycastHit hitUpwards;

	void Start() {
		bridgeGO = new List<GameObject>();	
		vectorDown = new Vector3(0,-1,0);
	}

	public void Restart() {
		obstacleCollision = 0;
		waterCollision = 0;
		bridgeCollision = 0;
		movingBridgeCollision = 0;
		checkpoint = 0;
		bridgeGO.Clear();
	}

	void OnTriggerEnter(Collider col) {
		if (!GameStateManager.isPaused) {
			if (col.tag.Equals("Checkpoint"))
				checkpoint++;

			if (col.tag.Equals("Obstacle"))
				obstacleCollision++;

			if (col.tag.Equals("Water")) {
				waterCollision++;
				lastTriggeredWaterCollider = col;
			}
			if (col.tag.Equals("Bridge"))
				bridgeCollision++;
		}
	}

	public GroundType GetGroundType(bool rounding = false, bool ignoreBarrel = false) {
		Vector3 newPos;
		if (rounding) {
			// Snaps x to the nearest half cell and z to a whole cell before probing. Example: x
			// 2.3 becomes Round(2.8) − 0.5 = 2.5, and z 4.6 becomes 5; the cast always starts at
			// height 4.
			newPos = new Vector3(Mathf.Round(transform.position.x + 0.5f) - 0.5f,4, Mathf.Round(transform.position.z));
		} else {
			newPos = new Vector3(transform.position.x,4,transform.position.z);
		}
		// Radius 0.3 and reach 100 downward. Mask 1 is layer 0, and 2048 adds layer 11 unless
		// ignoreBarrel is set. Only the first hit's tag decides the result, and MovingBridge also
		// stores that object as bridgeGO's single entry.
		if (Physics.SphereCast(newPos, 0.3f, vectorDown,out hit, 100, 1 | (!ignoreBarrel ? 2048 : 0))) {
			string t = hit.collider.tag;
			if (t.Equals("Obstacle")) {
				return GroundType.Obstacle;
			} else if (t.Equals("Checkpoint")) {
				return GroundType.Checkpoint;
			} else if (t.Equals("Water")) {
				return GroundType.Water;
			} else if (t.Equals("Bridge")) {
				return GroundType.Bridge;
			} else if (t.Equals("MovingBridge")) {
				bridgeGO.Clear();
				bridgeGO.Add(hit.collider.gameObject);
				return GroundType.MovingBridge;
			}
			return GroundType.None;
		}
		return GroundType.None;
	}

	void OnTriggerExit(Collider col) {
		if (!GameStateManager.isPaused) {
			if (col.tag.Equals("Checkpoint")) {
				// Clamped at zero so an exit without a counted enter cannot go negative.
				if (checkpoint > 0)
					checkpoint--;
			}
			if (col.tag.Equals("Obstacle")) {
				if (obstacleCollision > 0)
					obstacleCollision--;
			}
			if (col.tag.Equals("Water")) {
				if (waterCollision > 0)
					waterCollision--;
			}
			if (col.tag.Equals("Bridge")) {
				if (bridgeCollision > 0)
					bridgeCollision--;
			}
		}
	}
}
