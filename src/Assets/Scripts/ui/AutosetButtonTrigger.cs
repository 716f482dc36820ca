/*
 * At start, hands this object's required Button to the Controller singleton's SetButtonTrigger.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class AutosetButtonTrigger : MonoBehaviour {
	
    void Start()
    {
        Singleton<Controller>.Instance.SetButtonTrigger(GetComponent<Button>());
    }

}
