/*
 * A component with an empty Start and no other members.
 */
using UnityEngine;

public class CombineMesh : MonoBehaviour {
	void Start () {
		
	}
}
