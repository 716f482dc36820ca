/*
 * Moves a character hop by hop across a grid of cells. Each unpaused frame, Update turns a swipe,
 * a tap, the direction buttons or the controller axes into a Direction. Once the character has
 * settled on its tween target, Update calls MoveUp, MoveDown, MoveLeft or MoveRight. Each move
 * asks the DirectionAvailability probes around the character what ground lies ahead; it then
 * either plays a blocked hop through CantMove or writes tweenPos.from/to, shifts the border
 * transforms, records the last safe cell and counts quest moves. Moving then lerps toward
 * tweenPos.to using the shared time field, carries the character along while onBridge is set, and
 * starts a water fall plus IE_RespawnOnGround when x leaves the playfield. Start must run before
 * Update, because it caches tweenPos and the drag threshold.
 */
using System;
using UnityEngine;
using System.Collections;

public class Bounce : MonoBehaviour
{
	/// <summary>
	/// Values start at 1. NONE means no move is pending.
	/// </summary>
	public enum Direction
	{
		NONE = 1,
		UP = 2,
		DOWN = 3,
		LEFT = 4,
		RIGHT = 5
	}
	
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static Bounce instance;
	
	public Transform child;
	public Animation anim;
	public AnimationController characterAnimation;
	
	/// <summary>
	/// Probes placed around the character. Each reports the GroundType of its cell through
	/// GetGroundType. The diagonal ones are chosen only when hopping forward or back off a moving
	/// bridge.
	/// </summary>
	public DirectionAvailability obstacleUp;
	public DirectionAvailability obstacleDown;
	public DirectionAvailability obstacleLeft;
	public DirectionAvailability obstacleRight;
	public DirectionAvailability obstacleCenter;
	
	public DirectionAvailability obstacleUpLeft;
	public DirectionAvailability obstacleUpRight;
	public DirectionAvailability obstacleDownLeft;
	public DirectionAvailability obstacleDownRight;
	
	/// <summary>
	/// Bridge state: goingToBridge while jumping toward a moving bridge, onBridge once Moving finds
	/// the character within 0.15 of the target, and goingFromBridge while hopping off it.
	/// </summary>
	public GameObject bridge;
	public bool onBridge;
	public bool goingToBridge;
	public bool goingFromBridge;
	
	/// <summary>
	/// fp is the swipe anchor and is moved to lp after each recognised swipe. realfp keeps the true
	/// touch-down point for tap detection. lpRotated is lp turned around fp.
	/// </summary>
	private Vector3 fp;
	private Vector3 lp;
	private Vector3 lpRotated;
	private Vector3 realfp;
	private float touchTimer;
	/// <summary>
	/// Both distances are in screen pixels.
	/// </summary>
	private float dragDistance;
	private float tapDistance;
	private float distanceTraveled;
	/// <summary>
	/// Stays false from a recognised swipe until the finger lifts, so one touch yields at most one
	/// swipe direction.
	/// </summary>
	private bool touchReleased = true;
	
	/// <summary>
	/// Tween target of the last move onto GroundType.None or Bridge. Respawn and
	/// CheckOnBridgePosition return the character here.
	/// </summary>
	public Vector3 lastGroundPosition;
	
	/// <summary>
	/// Ensures the magnet collection off a bridge runs once per hop. It is cleared by every
	/// successful move.
	/// </summary>
	private bool isCollected;
	/// <summary>
	/// Lerp parameter for the current hop. It is reset to 0 by each move and advanced in Moving.
	/// </summary>
	public float time;
	
	public Player player;
	
	private TweenPosition tweenPos;
	
	/// <summary>
	/// Their z follows the character's row: +1 per forward hop (+2 on a double step) and -1 per
	/// backward hop.
	/// </summary>
	public Transform leftBorder;
	public Transform rightBorder;
	public Transform upDirection;
	
	public Vector3 mLastPosition;
	/// <summary>
	/// Signed speed from Moving. The sign follows the x motion, and it is 0 when x did not change.
	/// </summary>
	public float speed;
	public int moveUpTime = -1;
	public int moveDownTime = -1;
	public int moveLeftTime = -1;
	public int moveRightTime = -1;
	
	/// <summary>
	/// Moves counted during the matching tutorial state. A value above 1 deactivates the tutorial.
	/// </summary>
	public int tutorialVertical;
	public int tutorialHorizontal;
	
	public TutorialManager tutorialManager;

	private int levelStyle;
	
	/// <summary>
	/// When true, the next touch end keeps the current direction instead of clearing it. It is
	/// reset after that one touch end.
	/// </summary>
	public bool ignoreTouch;
	
	public Direction lastDirection;
	public Direction direction;
	/// <summary>
	/// Fallback direction used when the requested cell is an obstacle.
	/// </summary>
	public Direction altDirection;
	
	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Expects a child named PlayerObject carrying the Animation.
		anim = transform.FindChild("PlayerObject").GetComponent<Animation>();
		child = transform.FindChild("PlayerObject");
		
		upDirection.position = transform.position;
		
		direction = Direction.NONE;
		altDirection = Direction.NONE;
		lastDirection = Direction.NONE;

		time = 0;
		isCollected = false;
		
		// Integer arithmetic, 5% of the screen height. For example, a height of 1920 gives
		// 9600/100 = 96 pixels.
		dragDistance = Screen.height*5/100;
		tapDistance = 20;
		
		// Every move writes this component's from/to, so it must sit on the same GameObject.
		tweenPos = GetComponent<TweenPosition>();
		
		mLastPosition = transform.position;
		
		lastGroundPosition = transform.position;
		
		tutorialManager = Singleton<TutorialManager>.Instance;
		
		touchReleased = true;
	}


	public void RestartHeadquarters()
	{
	}

	public void Restart()
	{
		tutorialHorizontal = 0;
		tutorialVertical = 0;
		
		direction = Direction.NONE;
		altDirection = Direction.NONE;

		// x of 0.5 matches the half-unit column centres that moves snap to. Setting from and to as
		// well keeps Moving's lerp from pulling the character elsewhere.
		transform.position = new Vector3(0.5f, 0, 0);
		tweenPos.from = new Vector3(0.5f, 0, 0);
		tweenPos.to = new Vector3(0.5f, 0, 0);

		lastGroundPosition = transform.position;

		onBridge = false;
		goingToBridge = false;
		goingFromBridge = false;

		time = 0;
		isCollected = false;
		
		Debug.Log("restart");
		
		obstacleUp.Restart();
		obstacleDown.Restart();
		obstacleLeft.Restart();
		obstacleRight.Restart();
		obstacleCenter.Restart();
		
		obstacleUpLeft.Restart();
		obstacleUpRight.Restart();
		obstacleDownLeft.Restart();
		obstacleDownRight.Restart();
		
		// Borders return to row 0 together with the character.
		leftBorder.position = new Vector3(leftBorder.position.x, leftBorder.position.y, 0);
		rightBorder.position = new Vector3(rightBorder.position.x, rightBorder.position.y, 0);
		
		// Only the per-game quest counters are cleared; the lifetime Moves count is kept.
		Singleton<QuestManager>.Instance.SetValue(Quest.Type.MovesOneGame, 0);
		Singleton<QuestManager>.Instance.SetValue(Quest.Type.DefuseOneGame, 0);
		
		touchReleased = true;
	}
	
	/// <summary>
	/// Cycles levelStyle 0→1→2→3→0 and applies the green, desert, wood or meadow material set to
	/// every generated line.
	/// </summary>
	public void DebugChangeLevelTheme()
	{
		levelStyle++;
		if(levelStyle == 4)
		{
			levelStyle = 0;
		}
		
		foreach(Line line in Singleton<GroundGeneration>.Instance.levelLines)
		{
			if(levelStyle == 0)
			{
				line.SwitchMaterial(Singleton<GroundGeneration>.Instance.levelGreenMat_main, Singleton<GroundGeneration>.Instance.levelGreenMat_planar, Singleton<GroundGeneration>.Instance.levelGreenMat_water);
			}
			else if(levelStyle == 1)
			{
				line.SwitchMaterial(Singleton<GroundGeneration>.Instance.levelDesertMat_main, Singleton<GroundGeneration>.Instance.levelDesertMat_planar, Singleton<GroundGeneration>.Instance.levelDesertMat_water);
			}
			else if(levelStyle == 2)
			{
				line.SwitchMaterial(Singleton<GroundGeneration>.Instance.levelWoodMat_main, Singleton<GroundGeneration>.Instance.levelWoodMat_planar, Singleton<GroundGeneration>.Instance.levelWoodMat_water);
			}
			else if(levelStyle == 3)
			{
				line.SwitchMaterial(Singleton<GroundGeneration>.Instance.levelMeadowMat_main, Singleton<GroundGeneration>.Instance.levelMeadowMat_planar, Singleton<GroundGeneration>.Instance.levelMeadowMat_water);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While paused, input, movement and interpolation all stop.
		if(!GameStateManager.isPaused)
		{
			if(Singleton<GameSettings>.Instance.data.options.controls == Controls.swipe)
			{
				// Swipes are read only while exactly one finger is down.
				if(Input.touchCount == 1)
				{
					var touch = Input.GetTouch(0);
						
					if(touch.phase == TouchPhase.Began)
					{
						fp = touch.position;
						lp = touch.position;
						realfp = touch.position;

						// Tutorial counters restart with each new touch, so their count begins
						// again on every gesture.
						if(tutorialManager.state == TutorialManager.State.SlideHorizontal)
						{
							tutorialHorizontal = 0;
						}
						if(tutorialManager.state == TutorialManager.State.SlideVertical)
						{
							tutorialVertical = 0;
						}

						touchTimer = 0;
					}
					else if(touch.phase == TouchPhase.Moved)
					{
						lp = touch.position;
						
						// Turns the drag 12 degrees around the anchor before classifying it. For
						// example, a straight 100 px upward drag becomes roughly (20.8, 97.8),
						// which still reads as UP.
						lpRotated = RotatePointAroundPivot (lp, fp, new Vector3(0, 0, -12));
						
						distanceTraveled = Vector2.Distance(lp, fp);

						// Nothing is chosen until the drag reaches dragDistance. If the tilted x
						// and y offsets are exactly equal, neither branch fires.
						if(touchReleased && distanceTraveled >= dragDistance)
						{
							if(Mathf.Abs(lpRotated.x - fp.x) > Mathf.Abs(lpRotated.y - fp.y))
							{
								if(lpRotated.x > fp.x)
								{
									direction = Direction.RIGHT;
									// Re-anchors the drag at the current point.
									fp = lp;
									touchReleased = false;
								}
								else if(lpRotated.x < fp.x)
								{
									direction = Direction.LEFT;
									fp = lp;
									touchReleased = false;
								}
							}
							else if(Mathf.Abs(lpRotated.x - fp.x) < Mathf.Abs(lpRotated.y - fp.y))
							{
								if(lpRotated.y > fp.y)
								{
									direction = Direction.UP;
									fp = lp;
									touchReleased = false;
								}
								else if(lpRotated.y < fp.y)
								{
									direction = Direction.DOWN;
									fp = lp;
									touchReleased = false;
								}
							}
						}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						// Lifting the finger clears any held swipe. If the whole gesture stayed
						// under 20 px on both axes from realfp, it counts as a tap and queues a
						// forward hop.
						if(ignoreTouch == false)
						{
							direction = Direction.NONE;
							lastDirection = Direction.NONE;
							touchReleased = true;
							
							if(Mathf.Abs(lp.x - realfp.x) < tapDistance && Mathf.Abs(lp.y - realfp.y) < tapDistance)
							{
								direction = Direction.UP;
							}
						}
						
						ignoreTouch = false;
					}
				}
			}
			
			touchTimer += Time.deltaTime;
			
			// Two counted moves in the current tutorial step end the tutorial.
			if(tutorialManager.state == TutorialManager.State.SlideHorizontal && tutorialHorizontal > 1)
			{
				tutorialManager.Deactivate();
			}
			if(tutorialManager.state == TutorialManager.State.SlideVertical && tutorialVertical > 1)
			{
				tutorialManager.Deactivate();
			}
			
			// Magnet collection. On a bridge inside x (-8, 8), it fires whenever x is within 0.03
			// of a column centre; for example x = 2.5 gives (3.0 % 1) = 0. Off a bridge, it fires
			// once per hop when the character is within 0.05 of its target.
			if(player.magnetTime > 0)
			{
				if(onBridge && transform.position.x > -8 && transform.position.x < 8)
				{
					if(Mathf.Abs((transform.position.x + 0.5f) % 1) < 0.03f)
					{
						Singleton<GroundGeneration>.Instance.CollectItemsInRange();
					}
				}
				else
				{
					if(Vector3.Distance(transform.position, tweenPos.to) <= 0.05f && isCollected == false)
					{	
						Singleton<GroundGeneration>.Instance.CollectItemsInRange();
						isCollected = true;
					}
				}
			}
			
			// Runs before the move checks, so a catch animation can block this frame's move.
			CheckDisableNextMove();
			
			Direction d = Direction.NONE;
			
			// Axes use a 0.5 dead zone. The vertical axis is read second and overrides the
			// horizontal one; for example, H 0.8 with V 0.9 gives UP.
			if(Singleton<Controller>.Instance.IsEnabled)
			{
				var val = Input.GetAxis("Horizontal");
				
				if (val <= 0.5f && val >= -0.5f)
				{
					val = 0;
				}
					
				if (val > 0.5f)
				{
					d = Direction.RIGHT;
				}
				else if (val < -0.5f)
				{
					d = Direction.LEFT;
				}
				
				
				val = Input.GetAxis("Vertical");
				
				if (val <= 0.5f && val >= -0.5f)
				{
					val = 0;
				}
				
				if (val < -0.5f)
				{
					d = Direction.DOWN;
				}
				else if (val > 0.5f)
				{
					d = Direction.UP;
				}
			}
			
			// Each of the four checks runs on its own. A move starts only when the character is
			// within 0.01 of its target, or is on a bridge where its position follows the bridge.
			// A successful move changes tweenPos.to, so later checks in the same frame usually
			// fail the distance test.
			if(direction == Direction.RIGHT || Input.GetButton("right") || d == Direction.RIGHT)
			{
				if(player.canMove && !player.frozen && (Vector3.Distance(gameObject.transform.position, tweenPos.to) <= 0.01f || onBridge))
				{
					MoveRight();
				}
			}
			
			if(direction == Direction.LEFT || Input.GetButton("left") || d == Direction.LEFT)
			{
				if(player.canMove && !player.frozen && (Vector3.Distance(gameObject.transform.position, tweenPos.to) <= 0.01f || onBridge))
				{
					MoveLeft();
				}
			}
			
			if(direction == Direction.UP || Input.GetButton("up") || d == Direction.UP)
			{
				if(player.canMove && !player.frozen && (Vector3.Distance(gameObject.transform.position, tweenPos.to) <= 0.01f || onBridge))
				{
					MoveUp();
				}
			}
			
			if(direction == Direction.DOWN || Input.GetButton("down") || d == Direction.DOWN)
			{
				if(player.canMove && !player.frozen && (Vector3.Distance(gameObject.transform.position, tweenPos.to) <= 0.01f || onBridge))
				{
					MoveDown();
				}
			}
			
			// Interpolation and bridge tracking run every unpaused frame, whether or not a move
			// started.
			Moving();
		}
	}

	/// <summary>
	/// Returns the clockwise angle from +y in degrees, in [0, 360). For example, (1,0) gives 90 and
	/// (-1,0) gives 360 - 90 = 270.
	/// </summary>
	public float Angle(Vector2 p_vector2)
    {
        if (p_vector2.x < 0f)
        {
            return 360 - (Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg * -1);
        }
        else
        {
            return Mathf.Atan2(p_vector2.x, p_vector2.y) * Mathf.Rad2Deg;
        }
    }

	/// <summary>
	/// Pulls the character off a bridge back to the last safe cell. Writing tweenPos.to as well
	/// keeps the lerp from dragging it back.
	/// </summary>
	public void CheckOnBridgePosition()
	{
		if(onBridge)
		{
			transform.position = lastGroundPosition;
			tweenPos.to = lastGroundPosition;
			onBridge = false;
		}
	}

	private void PlaySoundJump()
	{
		// The int Range upper bound is exclusive, so +1 includes Jump06. This relies on
		// Jump01..Jump06 being consecutive enum values.
		int sound = UnityEngine.Random.Range((int)AudioManager.SoundType.Jump01, (int)AudioManager.SoundType.Jump06 + 1);
		Singleton<AudioManager>.Instance.PlayOneShotSound((AudioManager.SoundType)sound);
	}

	/// <summary>
	/// doubleStep adds one more row to the target and advances the borders by 2.
	/// </summary>
	public void MoveUp(bool doubleStep = false)
	{
		lastDirection = Direction.UP;

		bool lastMoveFailed = true;
		
		DirectionAvailability availability;
		
		GroundType groundType;
		
		var frontGroundType = obstacleUp.GetGroundType();
		
		var frontLeftGroundType = obstacleUpLeft.GetGroundType();
		
		var frontRightGroundType = obstacleUpRight.GetGroundType();
		
		// While riding a bridge moving toward +x, the up probe can fall behind the character. In
		// that case the up-right probe is used, unless it shows water while the cell straight
		// ahead does not. The speed < 0 branch mirrors this toward -x.
		if(speed > 0 && onBridge)
		{
			if(obstacleUp.transform.position.x < transform.position.x)
			{
				availability = obstacleUpRight;
				if(frontRightGroundType == GroundType.Water && frontGroundType != GroundType.Water)
				{
					availability = obstacleUp;
				}
			}
			else
			{
				availability = obstacleUp;
			}
		}
		else if(speed < 0 && onBridge)
		{
			if(obstacleUp.transform.position.x > transform.position.x)
			{
				availability = obstacleUpLeft;
				if(frontLeftGroundType == GroundType.Water && frontGroundType != GroundType.Water)
				{
					availability = obstacleUp;
				}
			}
			else
			{
				availability = obstacleUp;
			}
		}
		else
		{
			availability = obstacleUp;
		}
		
		groundType = availability.GetGroundType();
		
		// A blocked hop with altDirection set becomes a sidestep. The early return skips the
		// tutorial count and the direction clearing below.
		if(groundType == GroundType.Obstacle && player.canMove && !isMoving)
		{
			if(altDirection == Direction.LEFT)
			{
				MoveLeft();
				return;
			}
			else if(altDirection == Direction.RIGHT)
			{
				MoveRight();
				return;
			}
		}

		// A forward hop is refused into an obstacle, or into a checkpoint while any bomb is still
		// armed.
		if(groundType != GroundType.Obstacle && ((Singleton<BombManager>.Instance.isAllBombsDefused == false && groundType != GroundType.Checkpoint) || Singleton<BombManager>.Instance.isAllBombsDefused == true))
		{
			// lastMoveFailed is set to true above and not changed, so every accepted hop plays the
			// rotate and short-step animation.
			if(lastMoveFailed == true)
			{
				characterAnimation.Rotate(Direction.UP);
				characterAnimation.ShortStep();
			}

			// The hop into water still proceeds. The fall is reported, and IE_RespawnOnGround
			// restores the character after 2 seconds.
			if(groundType == GroundType.Water && availability.lastTriggeredWaterCollider != null && player.canMove)
			{
				player.FellIntoWater(availability.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, lastMoveFailed);
				StartCoroutine("IE_RespawnOnGround");
			}
			
			if(groundType == GroundType.MovingBridge)
			{
				onBridge = false;
				goingToBridge = true;
				// Only the first bridge object seen by the probe is used.
				bridge = availability.bridgeGO[0];
				
				PlaySoundJump();
				Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.JumpBarel);
			}
			else
			{
				if(onBridge == true)
				{
					onBridge = false;
					goingFromBridge = true;
				}
				
				PlaySoundJump();
			}
			
			tweenPos.from = transform.position;
			
			if(goingToBridge)
			{
				// Only z is snapped. x keeps following the bridge, because Moving re-aims every
				// frame while goingToBridge is set.
				tweenPos.to = new Vector3(bridge.transform.position.x, -0.1f, Mathf.Round(bridge.transform.position.z));
			}
			else
			{
				// Snaps x to a column centre and z to a whole row. For example, x 2.3 → Round(2.8)
				// = 3 → 2.5, and x -1.7 → Round(-1.2) = -1 → -1.5.
				tweenPos.to = new Vector3(Mathf.Round(availability.transform.position.x+0.5f)-0.5f, 0, Mathf.Round(availability.transform.position.z));
			}
			
			if(doubleStep == true)
			{
				tweenPos.to = new Vector3(tweenPos.to.x, tweenPos.to.y, tweenPos.to.z+1);
			}
			
			// Only plain ground and fixed bridges count as safe respawn cells; water and moving
			// bridges are never recorded.
			if(groundType == GroundType.None || groundType == GroundType.Bridge)
			{
				lastGroundPosition = tweenPos.to;
			}

			if(doubleStep == true)
			{
				leftBorder.position = new Vector3(leftBorder.position.x, leftBorder.position.y, leftBorder.position.z + 2);
				rightBorder.position = new Vector3(rightBorder.position.x, rightBorder.position.y, rightBorder.position.z + 2);
			}
			else
			{
				leftBorder.position = new Vector3(leftBorder.position.x, leftBorder.position.y, leftBorder.position.z + 1);
				rightBorder.position = new Vector3(rightBorder.position.x, rightBorder.position.y, rightBorder.position.z + 1);
			}
			
			time = 0;
			isCollected = false;
			
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.Moves, 1);
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.MovesOneGame, 1);

			// With water beside the character, each forward hop has a 1-in-20 chance for each of
			// two boat sounds.
			if(obstacleLeft.waterCollision > 0 || obstacleRight.waterCollision > 0)
			{
				int r = UnityEngine.Random.Range(0, 20);
				if(r == 0)
				{
					Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Boat, 0.1f);
				}
				else if(r == 1)
				{
					Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Boat3, 0.1f);
				}
			}
		}
		else
		{
			if(lastMoveFailed == true)
			{
				CantMove(Direction.UP);
			}
		}
		
		if(tutorialManager.state == TutorialManager.State.SlideVertical)
		{
			tutorialVertical++;
		}
		
		// A swipe or tap direction is consumed here once no finger is down or the touch has just
		// ended. While a finger is held, direction stays set and the hop repeats whenever the
		// character settles.
		if(Input.touchCount == 0)
		{
			direction = Direction.NONE;
		}
		else if(Input.touchCount == 1)
		{
			var touch = Input.GetTouch(0);

			if(touch.phase == TouchPhase.Ended)
			{
				direction = Direction.NONE;
			}
		}
	}
	
	private void MoveDown()
	{
		lastDirection = Direction.DOWN;

		bool lastMoveFailed = true;
		
		DirectionAvailability availability;
		
		GroundType groundType;

		// The cell under the character is also checked, so a backward hop is refused if the
		// current cell reads as an obstacle.
		var belowGroundType = obstacleCenter.GetGroundType();
		
		var frontGroundType = obstacleDown.GetGroundType();
		
		var frontLeftGroundType = obstacleDownLeft.GetGroundType();
		
		var frontRightGroundType = obstacleDownRight.GetGroundType();
		
		if(speed > 0 && onBridge)
		{
			if(obstacleDown.transform.position.x < transform.position.x)
			{
				availability = obstacleDownRight;
				if(frontRightGroundType == GroundType.Water && frontGroundType != GroundType.Water)
				{
					availability = obstacleDown;
				}
			}
			else
			{
				availability = obstacleDown;
			}
		}
		else if(speed < 0 && onBridge)
		{
			if(obstacleDown.transform.position.x > transform.position.x)
			{
				availability = obstacleDownLeft;
				if(frontLeftGroundType == GroundType.Water && frontGroundType != GroundType.Water)
				{
					availability = obstacleDown;
				}
			}
			else
			{
				availability = obstacleDown;
			}
		}
		else
		{
			availability = obstacleDown;
		}
		
		groundType = availability.GetGroundType();
		
		if(groundType == GroundType.Obstacle && player.canMove && !isMoving)
		{
			if(altDirection == Direction.LEFT)
			{
				MoveLeft();
				return;
			}
			else if(altDirection == Direction.RIGHT)
			{
				MoveRight();
				return;
			}
		}
		
		// z > 0 keeps the character from stepping back past row 0. Checkpoints are not checked on
		// this path.
		if(groundType != GroundType.Obstacle && belowGroundType != GroundType.Obstacle && transform.position.z > 0)
		{
			if(lastMoveFailed == true)
			{
				characterAnimation.Rotate(Direction.DOWN);
				characterAnimation.ShortStep();
			}
			
			if(groundType == GroundType.Water && availability.lastTriggeredWaterCollider != null && player.canMove)
			{
				player.FellIntoWater(availability.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, lastMoveFailed);
				StartCoroutine("IE_RespawnOnGround");
			}
			
			if(groundType == GroundType.MovingBridge)
			{
				onBridge = false;
				goingToBridge = true;
				bridge = availability.bridgeGO[0];
			
				PlaySoundJump();
				Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.JumpBarel);
			}
			else
			{
				if(onBridge == true)
				{
					onBridge = false;
					goingFromBridge = true;
				}
			
				PlaySoundJump();
			}
			
			tweenPos.from = transform.position;
			
			if(goingToBridge)
			{
				tweenPos.to = new Vector3(bridge.transform.position.x, -0.1f, Mathf.Round(bridge.transform.position.z));
			}
			else
			{
				tweenPos.to = new Vector3(Mathf.Round(availability.transform.position.x+0.5f)-0.5f, 0, Mathf.Round(availability.transform.position.z));
			}
			
			if(groundType == GroundType.None || groundType == GroundType.Bridge)
			{
				lastGroundPosition = tweenPos.to;
			}

			leftBorder.position = new Vector3(leftBorder.position.x, leftBorder.position.y, leftBorder.position.z - 1);
			rightBorder.position = new Vector3(rightBorder.position.x, rightBorder.position.y, rightBorder.position.z - 1);

			time = 0;
			isCollected = false;
			
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.Moves, 1);
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.MovesOneGame, 1);
		}
		else
		{
			if(lastMoveFailed == true)
			{
				CantMove(Direction.DOWN);
			}
		}
	}
	
	private void MoveLeft()
	{
		lastDirection = Direction.LEFT;

		bool lastMoveFailed = true;
		
		var availability = obstacleLeft;
		
		GroundType groundType;

		// The first query only decides whether a moving bridge lies to the left. If it does not,
		// the type is read again: with the default arguments off a bridge, and with (true, true)
		// on one.
		if(onBridge)
		{
			groundType = obstacleLeft.GetGroundType(false);
		}
		else
		{
			groundType = obstacleLeft.GetGroundType(true);
		}
		
		if(groundType != GroundType.MovingBridge)
		{
			groundType = obstacleLeft.GetGroundType();
			
			if(onBridge)
			{
				groundType = obstacleLeft.GetGroundType(true, true);
			}
		}
		
		if(groundType == GroundType.Obstacle && player.canMove && !isMoving)
		{
			if(altDirection == Direction.UP)
			{
				MoveUp();
				return;
			}
			else if(altDirection == Direction.DOWN)
			{
				MoveDown();
				return;
			}
		}
		
		// Columns are allowed only while x > -7. From -6.5 a hop to -7.5 is still accepted, and
		// from -7.5 it is refused.
		if(groundType != GroundType.Obstacle && transform.position.x > -7)
		{
			if(lastMoveFailed == true)
			{
				characterAnimation.Rotate(Direction.LEFT);
				characterAnimation.ShortStep();
			}
			
			if(groundType == GroundType.Water && availability.lastTriggeredWaterCollider != null && player.canMove)
			{
				player.FellIntoWater(availability.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, lastMoveFailed);
				StartCoroutine("IE_RespawnOnGround");
			}
			
			if(groundType == GroundType.MovingBridge)
			{
				onBridge = false;
				goingToBridge = true;
				bridge = availability.bridgeGO[0];
			
				PlaySoundJump();
				Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.JumpBarel);
			}
			else
			{
				if(onBridge == true)
				{
					onBridge = false;
					goingFromBridge = true;
				}
				
				PlaySoundJump();
			}
			
			tweenPos.from = transform.position;
			
			if(goingToBridge)
			{
				tweenPos.to = new Vector3(bridge.transform.position.x, -0.1f, Mathf.Round(bridge.transform.position.z));
			}
			else
			{
				tweenPos.to = new Vector3(Mathf.Round(availability.transform.position.x+0.5f)-0.5f, 0, Mathf.Round(availability.transform.position.z));
			}

			if(groundType == GroundType.None || groundType == GroundType.Bridge)
			{
				lastGroundPosition = tweenPos.to;
			}

			time = 0;
			isCollected = false;
			
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.Moves, 1);
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.MovesOneGame, 1);
		}
		else
		{
			if(lastMoveFailed == true)
			{
				CantMove(Direction.LEFT);
			}
		}
		
		// Counted on every call that did not sidestep, whether the hop succeeded or was blocked.
		if(tutorialManager.state == TutorialManager.State.SlideHorizontal)
		{
			tutorialHorizontal++;
		}
	}
	
	private void MoveRight()
	{
		lastDirection = Direction.RIGHT;

		bool lastMoveFailed = true;
		
		var availability = obstacleRight;

		GroundType groundType;

		if(onBridge)
		{
			groundType = obstacleRight.GetGroundType(false);
		}
		else
		{
			groundType = obstacleRight.GetGroundType(true);
		}
		
		if(groundType != GroundType.MovingBridge)
		{
			groundType = obstacleRight.GetGroundType();
			
			if(onBridge)
			{
				groundType = obstacleRight.GetGroundType(true, true);
			}
		}
		
		if(groundType == GroundType.Obstacle && player.canMove && !isMoving)
		{
			if(altDirection == Direction.UP)
			{
				MoveUp();
				return;
			}
			else if(altDirection == Direction.DOWN)
			{
				MoveDown();
				return;
			}
		}
		
		// Mirror of the left limit. From 6.5 a hop to 7.5 is accepted, and from 7.5 it is refused.
		if(groundType != GroundType.Obstacle && transform.position.x < 7)
		{
			if(lastMoveFailed == true)
			{
				characterAnimation.Rotate(Direction.RIGHT);
				characterAnimation.ShortStep();
			}
			
			if(groundType == GroundType.Water && obstacleRight.lastTriggeredWaterCollider != null && player.canMove)
			{
				player.FellIntoWater(obstacleRight.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, lastMoveFailed);
				StartCoroutine("IE_RespawnOnGround");
			}
			
			if(groundType == GroundType.MovingBridge)
			{
				onBridge = false;
				goingToBridge = true;
				bridge = availability.bridgeGO[0];
			
				PlaySoundJump();
				Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.JumpBarel);
			}
			else
			{
				if(onBridge == true)
				{
					onBridge = false;
					goingFromBridge = true;
				}
			
				PlaySoundJump();
			}

			tweenPos.from = transform.position;
			
			if(goingToBridge)
			{
				tweenPos.to = new Vector3(bridge.transform.position.x, -0.1f, Mathf.Round(bridge.transform.position.z));
			}
			else
			{
				tweenPos.to = new Vector3(Mathf.Round(availability.transform.position.x+0.5f)-0.5f, 0, Mathf.Round(availability.transform.position.z));
			}
			
			if(groundType == GroundType.None || groundType == GroundType.Bridge)
			{
				lastGroundPosition = tweenPos.to;
			}

			time = 0;
			isCollected = false;
			
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.Moves, 1);
			Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.MovesOneGame, 1);
		}
		else
		{
			if(lastMoveFailed == true)
			{
				CantMove(Direction.RIGHT);
			}
		}
		
		if(tutorialManager.state == TutorialManager.State.SlideHorizontal)
		{
			tutorialHorizontal++;
		}
	}
	
	/// <summary>
	/// Plays an in-place hop facing the blocked direction. It does not play while SmallJump is
	/// current or next, or while a LeftLeg or RightLeg state is playing, so holding against a wall
	/// does not restart it every frame.
	/// </summary>
	private void CantMove(Direction moveDirection)
	{
		Animator pyrotechnist = characterAnimation.pyrotechnist;
		
		if(!pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("SmallJump") && !pyrotechnist.GetNextAnimatorStateInfo(0).IsName("SmallJump") && !pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("LeftLeg") && !pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("RightLeg"))
		{
			characterAnimation.Rotate(moveDirection);
			characterAnimation.SmallJump();
			PlaySoundJump();
		}
	}
	
	/// <summary>
	/// Off a bridge, a CatchingHead state blocks further moves. canMove is not restored here;
	/// IE_RespawnOnGround is one place that sets it back to true.
	/// </summary>
	private void CheckDisableNextMove()
	{
		Animator pyrotechnist = characterAnimation.pyrotechnist;
		
		if(onBridge == false)
		{
			if(pyrotechnist.GetCurrentAnimatorStateInfo(0).IsName("CatchingHead") || pyrotechnist.GetNextAnimatorStateInfo(0).IsName("CatchingHead"))
			{
				player.canMove = false;
			}
		}
	}
	
	/// <summary>
	/// Uses 0.02, while Update starts moves only within 0.01. Between those two distances the
	/// character is neither moving nor ready to start a move.
	/// </summary>
	public bool isMoving
	{
		get
		{
			return Vector3.Distance(gameObject.transform.position, tweenPos.to) > 0.02f;
		}
	}
	
	/// <summary>
	/// After 2 seconds, and only while health is at least 1, puts the character back on
	/// lastGroundPosition with temporary immortality and blinking, and aligns both borders to that
	/// row. With health below 1 it does nothing.
	/// </summary>
	public IEnumerator IE_RespawnOnGround()
	{
		yield return new WaitForSeconds(2);
		
		var gm = Singleton<GameMaster>.Instance;
		
		if (gm.health >= 1)
		{
			Debug.Log ("IE_RespawnOnGround");
			
			direction = Direction.NONE;
			onBridge = false;

			player.canMove = true;
			player.immortal = true;
			
			player.blinkingMaterial.shader = player.blinkingShader;
			
			characterAnimation.Reset();
			
			StartCoroutine(player.IE_StopBlinking());
			transform.position = lastGroundPosition;
			tweenPos.to = lastGroundPosition;
			leftBorder.position = new Vector3(leftBorder.position.x, leftBorder.position.y, lastGroundPosition.z);
			rightBorder.position = new Vector3(rightBorder.position.x, rightBorder.position.y, lastGroundPosition.z);
		}
	}
	
	/// <summary>
	/// With angles (0, 0, -12), it turns the point 12 degrees clockwise in the screen plane around
	/// the pivot.
	/// </summary>
	public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) 
	{
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = Quaternion.Euler(angles) * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}
	
	public void Moving()
	{
		// The bridge keeps moving, so the jump target is re-aimed every frame until the character
		// lands.
		if(goingToBridge)
		{
			tweenPos.to = new Vector3(bridge.transform.position.x, -0.1f, Mathf.Round(bridge.transform.position.z));
		}
		
		if(onBridge)
		{
			// On a bridge, the position is glued 0.1 above it and the lerp below is skipped.
			transform.position = new Vector3(bridge.transform.position.x, bridge.transform.position.y + 0.1f, bridge.transform.position.z);
		}
		else
		{
			// Landing is declared within 0.15 of the target, before the lerp fully finishes.
			if(Vector3.Distance(transform.position, tweenPos.to) <= 0.15f)
			{
				if(goingToBridge)
				{
					onBridge = true;
					goingToBridge = false;
				}
				else if(goingFromBridge)
				{
					goingFromBridge = false;
				}
			}
		}

		// Drifting past x ±7.8, for example while riding a bridge, counts as falling into water.
		// The side probe's water material is passed when it has one.
		if(transform.position.x > 7.8f && player.canMove == true)
		{
			if(obstacleRight.lastTriggeredWaterCollider != null)
			{
				player.FellIntoWater(obstacleRight.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, false);
			}
			else
			{
				player.FellIntoWater(null, false);
			}

			StartCoroutine("IE_RespawnOnGround");
		}
		
		if(transform.position.x < -7.8f && player.canMove == true)
		{
			if(obstacleLeft.lastTriggeredWaterCollider != null)
			{
				player.FellIntoWater(obstacleLeft.lastTriggeredWaterCollider.GetComponent<MeshRenderer>().sharedMaterial, false);
			}
			else
			{
				player.FellIntoWater(null, false);
			}

			StartCoroutine("IE_RespawnOnGround");
		}
		
		// Speed is distance over frame time, signed by the x motion. For example, moving 0.02
		// toward -x in 0.02 s gives -1. Motion only along z gives 0. MoveUp and MoveDown use this
		// value to choose diagonal probes.
		speed = (transform.position - mLastPosition).magnitude / Time.deltaTime;

		if((transform.position.x - mLastPosition.x) < 0)
		{
			speed *= -1;
		}
		else if(transform.position.x - mLastPosition.x == 0)
		{
			speed = 0;
		}

		// time grows by 4 per second and Lerp clamps at 1, so a hop lasts about a quarter second;
		// at 60 fps that is about 15 frames.
		var lerpTime = Time.deltaTime*4f;
		time += lerpTime;
		
		if(onBridge == false)
		{
			if(Input.touchCount > 0)
			{
				transform.position = Vector3.Lerp(tweenPos.from, tweenPos.to, time);
			}
			else
			{
				transform.position = Vector3.Lerp(tweenPos.from, tweenPos.to, time);
			}
		}
		
		// Stored after all position changes, so the next frame's speed covers the full step.
		mLastPosition = transform.position;
	}
}
