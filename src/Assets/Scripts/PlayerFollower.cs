/*
 * Each frame copies the player's position onto currentObject along the enabled axes, leaving the
 * other axes unchanged. Start fetches the player transform once from GameMaster.
 */
using UnityEngine;

public class PlayerFollower: MonoBehaviour {

    public Transform currentObject;
    Transform playerTransform;
    public bool axisX = true;
    public bool axisY = true;
    public bool axisZ = true;

    // Call On Start
    void Start()
    {

        playerTransform = Singleton<GameMaster>.Instance.player.transform;

    }

    // Call On Update
    void Update()
    {

        currentObject.position = new Vector3(axisX? playerTransform.position.x:currentObject.position.x, axisY ? playerTransform.position.y : currentObject.position.y, axisZ ? playerTransform.position.z : currentObject.position.z);
    }

  
    /// <summary>
    /// Unity calls this when the component is added or reset, and it defaults currentObject to this
    /// transform.
    /// </summary>
    void Reset()
    {
        
        if (currentObject == null)
        {
            currentObject = this.transform;
        }
    }
}
