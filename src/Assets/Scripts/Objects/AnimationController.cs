/*
 * Drives the player character's Animator triggers and its TweenRotation from gameplay events.
 * Rotate points the tween from the player's current Euler angles to a fixed yaw for each
 * direction. Hit and Fall first pass the incoming direction through GetAnimationDirection, which
 * adds the player's yaw so the result is relative to where the character faces, and then fire the
 * matching trigger. A directional hit raises isRunningHit for one second, counted down in Update;
 * ShortStep clears it early with IdleFromHit and alternates leg triggers. Start must have run
 * before Rotate is called, because twRot is fetched there.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour{
	public GameObject upDirection;
	public Animator pyrotechnist;

	/// <summary>
	/// Flipped on every ShortStep; it starts false, so the first step plays RightLeg and the next
	/// plays LeftLeg.
	/// </summary>
	bool shouldUseLeftLeg;
	TweenRotation twRot;
	public GameObject playerObject;

	bool isRunningHit;
	/// <summary>
	/// Seconds until isRunningHit clears itself; set to 1 by the directional Hit and zeroed by
	/// Reset.
	/// </summary>
	float timeForResetHit;

	void Start(){
		twRot = GetComponent<TweenRotation>();
	}

	void Update(){
		// Counts down only while positive, so once it reaches zero isRunningHit keeps whatever
		// value other calls give it.
		if (timeForResetHit > 0)
		{
			timeForResetHit -= Time.deltaTime;

			if (timeForResetHit <= 0)
			{
				isRunningHit = false;
			}
		}
	}

	public void Rotate(Bounce.Direction direction){
		// A tween that is still running is never retargeted, so a direction that arrives mid-turn
		// is dropped.
		if(!twRot.isRunning){
			if (direction.Equals (Bounce.Direction.RIGHT)) {
				twRot.from = playerObject.transform.rotation.eulerAngles;

				twRot.to = new Vector3 (0, 90, 0);

				// Eulers come back in 0..360, so a 270 reading is rewritten as -90; e.g. facing y
				// 270 toward an UP target of 0 then leaves a numeric gap of 90 instead of 270.
				if (twRot.from.x == 270) {
					twRot.from.x = -90; 
				}
				if (twRot.from.y == 270) {
					twRot.from.y = -90;
				}
				if (twRot.from.z == 270) {
					twRot.from.z = -90;
				}

				// Vector3 inequality is approximate, so the tween is skipped when the player
				// already faces the target.
				if (playerObject.transform.rotation.eulerAngles != twRot.to) {
					twRot.PlayForward ();
				}
			}

			if (direction.Equals (Bounce.Direction.LEFT)) {
				twRot.from = playerObject.transform.rotation.eulerAngles;


				// From y 0 or 90 the target is -90; from any other yaw it is 270, so from 180 the
				// numeric gap is 90 rather than 270.
				if (twRot.from.y == 0 || twRot.from.y == 90)
				{
					twRot.to = new Vector3 (0, -90, 0);
				} else
					twRot.to = new Vector3 (0, 270, 0);

					// This check runs for both targets; the turn is skipped only when yaw already
					// reads -90 or 270.
					if (playerObject.transform.rotation.eulerAngles.y != -90) {
						if (playerObject.transform.rotation.eulerAngles.y != 270) {
							twRot.PlayForward ();
						}
					}
			}

			if (direction.Equals (Bounce.Direction.UP)) {
				twRot.from = playerObject.transform.rotation.eulerAngles;

				if (twRot.from.x == 270) {
					twRot.from.x = -90; 
				}
				if (twRot.from.y == 270) {
					twRot.from.y = -90;
				}
				if (twRot.from.z == 270) {
					twRot.from.z = -90;
				}

				twRot.to = new Vector3 (0, 0, 0);

				if (playerObject.transform.rotation.eulerAngles != twRot.to) {
					twRot.PlayForward ();
				}
			}

			if (direction.Equals (Bounce.Direction.DOWN)) {
				twRot.from = playerObject.transform.rotation.eulerAngles;

				twRot.to = new Vector3 (0, 180, 0);

				if (playerObject.transform.rotation.eulerAngles != twRot.to) {
					twRot.PlayForward ();
				}
			}
		}
	}
		
	public void ShortStep(){
		if (isRunningHit)
		{
			pyrotechnist.SetTrigger ("IdleFromHit");
		}

		isRunningHit = false;

		// A step always ends the defusing pose through the Defusing setter.
		Defusing = false;

		if (shouldUseLeftLeg) {
			pyrotechnist.SetTrigger ("LeftLeg");
			shouldUseLeftLeg = false;
		} else {
			pyrotechnist.SetTrigger ("RightLeg");
			shouldUseLeftLeg = true;
		}
	}

	public void SmallJump(){
		pyrotechnist.SetTrigger ("SmallJump");
	}

	public void JumpToWater(){
		pyrotechnist.SetTrigger ("JumpToWater");
	}

	public void CatchingHead(){
		// Checks both the current and the next state on layer 0, so neither a running
		// jump-to-water nor one still in transition is replaced by CatchingHead.
		if (!pyrotechnist.GetCurrentAnimatorStateInfo( 0 ).IsName( "JumpToWater" ) && !pyrotechnist.GetNextAnimatorStateInfo( 0 ).IsName( "JumpToWater" ))
		{
			pyrotechnist.SetTrigger ("CatchingHead");
		}
	}

	public void Hit(){
		pyrotechnist.SetTrigger ("Hit");
	}

	public void Hit(Bounce.Direction hitFromDirection){
		isRunningHit = true;
		timeForResetHit = 1f;

		Debug.Log ("HIT From Direction" + hitFromDirection);

		switch (GetAnimationDirection (hitFromDirection)) {
			case Bounce.Direction.LEFT:
				pyrotechnist.SetTrigger ("HitLeft");
				break;
			case Bounce.Direction.RIGHT:
				pyrotechnist.SetTrigger ("HitRight");
				break;
			case Bounce.Direction.UP:
				pyrotechnist.SetTrigger ("HitFront");
				break;
			case Bounce.Direction.DOWN:
				pyrotechnist.SetTrigger ("HitBack");
				break;
		}
	}

	/// <summary>
	/// Fall triggers name the opposite side: a fall from RIGHT plays FallToLeft, and one from DOWN
	/// plays FallToFront.
	/// </summary>
	public void Fall(Bounce.Direction fallFromDirection){
		switch (GetAnimationDirection (fallFromDirection)) {
			case Bounce.Direction.RIGHT:
				pyrotechnist.SetTrigger ("FallToLeft");
				break;
			case Bounce.Direction.LEFT:
				pyrotechnist.SetTrigger ("FallToRight");
				break;
			case Bounce.Direction.DOWN:
				pyrotechnist.SetTrigger ("FallToFront");
				break;
			case Bounce.Direction.UP:
				pyrotechnist.SetTrigger ("FallToBack");
				break;
		}
	}

	/// <summary>
	/// Maps a world direction to an angle (LEFT 270, RIGHT 90, UP 180, DOWN 0) and adds the
	/// player's local yaw. Example: hit from LEFT while yaw is 90 gives 360, wrapped to 0, so DOWN.
	/// Sums outside the plus or minus 5 degree windows fall back to LEFT.
	/// </summary>
	Bounce.Direction GetAnimationDirection(Bounce.Direction fromDirection){
		// get player rotation:
		var yRot = playerObject.transform.localRotation.eulerAngles.y;
		var dirRot = 0f;

		switch (fromDirection) {
		case Bounce.Direction.LEFT:
			dirRot = 270;
			break;
		case Bounce.Direction.RIGHT:
			dirRot = 90;
			break;
		case Bounce.Direction.UP:
			dirRot = 180;
			break;
		case Bounce.Direction.DOWN:
			dirRot = 0;
			break;
		}

		var finalRot = dirRot + yRot;
		// Yaw lies in 0..360 and dirRot is at most 270, so one subtraction brings the sum back
		// into range.
		if (finalRot >= 360) {
			finalRot -= 360;
		}

		// !!!! DOWN
		if ((finalRot < 5 && finalRot >= 0) || finalRot > 355) {
			return Bounce.Direction.DOWN;
		}
		// !!!! RIGHT
		if (finalRot < 95 && finalRot > 85) {
			return Bounce.Direction.RIGHT;
		}
		if (finalRot < 185 && finalRot > 175) {
			return Bounce.Direction.UP;
		}
		if (finalRot < 275 && finalRot > 265) {
			return Bounce.Direction.LEFT;
		}
		return Bounce.Direction.LEFT;
	}

	/// <summary>
	/// The turn to UP happens only if no rotation tween is running; the hit state is cleared no
	/// matter what.
	/// </summary>
	public void Reset(){
		Rotate (Bounce.Direction.UP);
		pyrotechnist.SetTrigger ("Idle");
		timeForResetHit = 0;
		isRunningHit = false;
	}

	/// <summary>
	/// Write-only; it forwards straight to the Animator's Defusing bool.
	/// </summary>
	public bool Defusing{
		set{
			pyrotechnist.SetBool ("Defusing", value);
		}
	}

	/// <summary>
	/// Inspector context-menu entries that inflict a sniper injury from UP or DOWN on the player,
	/// to preview the injury animations.
	/// </summary>
	[ContextMenu("DebugAnimInjureUp")]
	public void DebugAnimInjureUp(){
		Singleton<GameMaster>.Instance.player.SetInjure(Bounce.Direction.UP, InjureType.sniper, false);
	}

	[ContextMenu("DebugAnimInjureDown")]
	public void DebugAnimInjureDown(){
		Singleton<GameMaster>.Instance.player.SetInjure(Bounce.Direction.DOWN, InjureType.sniper, false);
	}
}
