/*
 * Shakes the camera by easing its local position toward random offsets for a set time, then easing
 * it back to rest. Shake stores the duration and per-axis intensity. Update counts the duration
 * down, asks DoShake for a new offset whenever the short gap timeToNextShake runs out, and clears
 * the offset when time ends.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraShake : MonoBehaviour {
	
	private Camera mCamera;
	private Transform mTransform;
	
	private float time;
	
	private Vector3 intensity = Vector3.one;
	
	private Vector3 shakePosition = Vector3.zero;
	
	private float timeToNextShake;
	
	private void Init()
	{
		if (mCamera == null)
		{
			mCamera = GetComponent<Camera>();
			mTransform = transform;
		}
	}
	
	private void Start()
	{
		Init();
	}
	
	private void Update()
	{
		if (time > 0)
		{
			time -= Time.deltaTime;
			// Finish shake
			if (time <= 0)
				shakePosition = Vector3.zero;
			else if (timeToNextShake > 0)
				timeToNextShake -= Time.deltaTime;
			else
				DoShake();

			mTransform.localPosition = Vector3.Lerp(mTransform.localPosition, shakePosition, Time.deltaTime * 15);
		}
		
		// Runs after the timed block stops too, so the camera keeps easing back until it is within
		// 0.1 of zero.
		if (Vector3.Distance(mTransform.localPosition, Vector3.zero) > 0.1f) {
			mTransform.localPosition = Vector3.Lerp(mTransform.localPosition, shakePosition, Time.deltaTime * 15);
		}
	}
	
	private void DoShake()
	{
		float rndX = Random.value > 0.5f ? -1 : 1;
		float rndY = Random.value > 0.5f ? -1 : 1;
		float rndZ = Random.value > 0.5f ? -1 : 1;
		
		// Each axis gets a value between 0 and ±intensity, with the sign picked by a coin flip.
		shakePosition = new Vector3(Random.Range(0, intensity.x * rndX), 
		                          Random.Range(0, intensity.y * rndY), 
		                          Random.Range(0, intensity.z * rndZ));
		
		timeToNextShake = 0.010f;

	}
	
	public void Shake(float duration, Vector3 intensity)
	{
		// Calling Init here lets Shake work even before Start has run.
		Init();
		
		time = duration;
		this.intensity = intensity;
	}
}
