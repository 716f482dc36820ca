/*
 * Alerts all bombs through BombManager when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class BombAlertTrigger : MonoBehaviour{
	private void OnTriggerEnter(Collider col){
		if (col.tag.Equals("Player"))
		{
			Singleton<BombManager>.Instance.AlertOnAllBombs();
		}
	}
}
