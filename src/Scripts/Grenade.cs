/*
 * Moves a pooled grenade from a start point to a target along animation curves, then returns it to
 * its pool.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
    public AnimationCurve position;
    public AnimationCurve positionY;
	private Vector3 fromPosition;
    private Vector3 toPosition;
    private Vector3 diffPosition;
    public float time;
	private bool isRunning;

	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
	{
        if (isRunning)
        {
            // Each axis is from - (from - to) * curve(time), so a curve value of 0 stays at the
            // start and 1 reaches the target; y has its own curve for the arc.
            transform.position = new Vector3(fromPosition.x - diffPosition.x * position.Evaluate(time), fromPosition.y - diffPosition.y * positionY.Evaluate(time), fromPosition.z - diffPosition.z * position.Evaluate(time));
            time += Time.deltaTime * 1.5f;
        }
        if (time > 1.7f)
        {
            isRunning = false;
            Singleton<ObjectPoolManager>.Instance.grenadePool.Release(gameObject);
        }
	}


    public void Init(Vector3 from, Vector3 to)
    {
        time = 0;
        diffPosition = from - to;
        fromPosition = from;
        toPosition = to;
        isRunning = true;
    }
}
