/*
 * Moves the camera each frame toward a target derived from the player's position, or from a point
 * given to FollowToPosition, and can also set the orthographic size from the screen shape. Update
 * picks one of four cases: in the editor it compares screen width and height, on a device it
 * checks for portrait orientation. Within each case it prefers followToPosition, then
 * followToCenter, then three bands of player x, where the outer bands hold the camera x fixed.
 * Start caches the transform and UiManager and has it detect the aspect ratio that both Update and
 * GetPresetCameraSize divide by.
 */
using UnityEngine;

/// <summary>
/// Deriving from Singleton lets other code reach this camera through
/// Singleton&lt;CameraFollow&gt;.Instance.
/// </summary>
public class CameraFollow :  Singleton<CameraFollow> {
	
	public float cameraSpeed = 3;
	
	public bool autosetCameraSize = true;
	
	public GameObject player;
	
	private UnityEngine.Vector3 player_position;
	
	private UnityEngine.Vector3 shouldPos;
	
	public Camera camera;

	/// <summary>
	/// Used as the fixed camera Y and also subtracted from the target: half of it on X and all of
	/// it on Z. Example: player at (0,0,0) in the wide-screen middle band gives x = 0 + 1 - 15 =
	/// -14 and z = 0 + 1 - 30 - 2 = -31, at height 30.
	/// </summary>
	private float offsetCameraHeight = 30.0f;

	private Transform m_transform;

    public bool followToCenter;

    public bool followToPosition;

    private UiManager uiManager;

    /// <summary>
    /// Set only by FollowToPosition; read only while followToPosition is true.
    /// </summary>
    private Vector3 followedPosition;

	private void Start()
	{
		m_transform = transform;
        uiManager = Singleton<UiManager>.Instance;
        uiManager.DetectScreenAspectRatio();
	}

	private void Update()
    {

        // player must be assigned, because it is dereferenced every frame before any branch.
        player_position = player.transform.position;
		
		// In the editor the window's width and height decide the layout; on a device
		// Screen.orientation decides.
		if (Application.isEditor) {
			if (Screen.width > Screen.height) {
				if (autosetCameraSize) {
					// Wide window: the size shrinks as the ratio grows, e.g. a ratio of 2 gives
					// 6.2 / 2 = 3.1.
					camera.orthographicSize = 6.2f / uiManager.gameAspectRatioFloat;
				}

                // Checked first, so it wins even when followToCenter is also true.
                if (followToPosition)
                {
                    // Target is followedPosition shifted by -15 on X and -31 on Z; its Y is later
                    // replaced by offsetCameraHeight.
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(followedPosition.x - offsetCameraHeight / 2f, followedPosition.y, followedPosition.z - offsetCameraHeight - 1f), Time.deltaTime * cameraSpeed);
                }
                else if (followToCenter)
                {
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x - offsetCameraHeight / 2f + 0.5f, player_position.y, player_position.z - offsetCameraHeight - 1.2f - 1f), Time.deltaTime * cameraSpeed);
                }
                else if (player_position.x < -3.5f)
                {
                    // Left band: once the player is past -3.5 the target x stays at -3 - 15 = -18,
                    // so the camera stops panning left.
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(-3f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                } 
                else if (player_position.x > 2.5f)
                {
                    // Right band: past 2.5 the target x stays at 4 - 15 = -11.
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(4f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                }
                else
                {
				    // Middle band tracks the player with a +1 shift, e.g. player x = 2 gives 2 + 1
				    // - 15 = -12.
				    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x + 1f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                }

			} else {
				if (autosetCameraSize) {
					// Tall editor window keeps the fixed size 6.2 and uses the wider -6.5 / 5.5
					// bands below.
					camera.orthographicSize = 6.2f;
				}
				
                if (followToPosition)
                {
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(followedPosition.x - offsetCameraHeight / 2f, followedPosition.y, followedPosition.z - offsetCameraHeight - 1f), Time.deltaTime * cameraSpeed);
                }
                else if (followToCenter)
                {
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x - offsetCameraHeight / 2f + 0.5f, player_position.y, player_position.z - offsetCameraHeight - 1.2f - 1f), Time.deltaTime * cameraSpeed);
                }
                else if (player_position.x < -6.5f)
                {
                    // The tall layouts add 2 instead of 1 on Z, so z = player.z + 2 - 30 - 2 =
                    // player.z - 30.
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(-5f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                } 
                else if (player_position.x > 5.5f)
                {
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(7f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                }
                else
                {
                    shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x + 1f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
                }

			}
		} else if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			// On a device, both portrait orientations use the fixed size and wide bands, like the
			// tall editor case except that the left threshold is -5.5.
			if (autosetCameraSize) {
				camera.orthographicSize = 6.2f;
			}
			

            if (followToPosition)
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(followedPosition.x - offsetCameraHeight / 2f, followedPosition.y, followedPosition.z - offsetCameraHeight - 1f), Time.deltaTime * cameraSpeed);
            }
            else if (followToCenter)
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x - offsetCameraHeight / 2f + 0.5f, player_position.y, player_position.z - offsetCameraHeight - 1.2f - 1f), Time.deltaTime * cameraSpeed);
            }
            else if (player_position.x < -5.5f)
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(-5f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
            } 
            else if (player_position.x > 5.5f)
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(7f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
            }
            else
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x + 1f - offsetCameraHeight / 2f, player_position.y, player_position.z + 2f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
            }
			
		} else {
			// Every other orientation uses the ratio-based size and the narrow bands, the same as
			// a wide editor window.
			if (autosetCameraSize) {
				camera.orthographicSize = 6.2f / uiManager.gameAspectRatioFloat;
			}

            if (followToPosition)
            {
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(followedPosition.x - offsetCameraHeight / 2f, followedPosition.y, followedPosition.z - offsetCameraHeight - 1f), Time.deltaTime * cameraSpeed);
            }
            else if (followToCenter)
			{
                shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x - offsetCameraHeight / 2f + 0.5f, player_position.y, player_position.z - offsetCameraHeight - 1.2f - 1f), Time.deltaTime * cameraSpeed);
			}
            else if (player_position.x < -3.5f)
			{
				shouldPos = Vector3.Lerp(m_transform.position, new Vector3(-3f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
			} 
			else if (player_position.x > 2.5f)
			{
				shouldPos = Vector3.Lerp(m_transform.position, new Vector3(4f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
			}
			else
			{
				shouldPos = Vector3.Lerp(m_transform.position, new Vector3(player_position.x + 1f - offsetCameraHeight / 2f, player_position.y, player_position.z + 1f - offsetCameraHeight - 2f), Time.deltaTime * cameraSpeed);
			}
		}

        // Lerp with t = deltaTime * cameraSpeed covers that fraction of the remaining distance
        // each frame. At 60 fps and speed 3 that is 0.05, so 5%. Y is forced to
        // offsetCameraHeight.
        transform.position = new Vector3(shouldPos.x, offsetCameraHeight, shouldPos.z); 
	}

    /// <summary>
    /// Switches to a fixed target and turns off autosetCameraSize, so the orthographic size stays
    /// at its current value. This class never sets followToPosition back to false; it is a public
    /// field.
    /// </summary>
    public void FollowToPosition(Vector3 position)
    {
        followedPosition = position;
        followToCenter = false;
        autosetCameraSize = false;
        followToPosition = true;
    }

    /// <summary>
    /// Puts the camera at the origin; the next Update lerps from there toward the target and
    /// restores the height.
    /// </summary>
    public void ResetCamera() {
		transform.position = Vector3.zero;
		shouldPos = Vector3.zero;
	}

    /// <summary>
    /// Returns the size Update would set in the current screen case without applying it, so callers
    /// can read it even with autosetCameraSize off. It reads uiManager, which is assigned in Start.
    /// </summary>
    public float GetPresetCameraSize() {
		if (Application.isEditor) {
			if (Screen.width > Screen.height) {
				return 6.2f / uiManager.gameAspectRatioFloat;
			} else {
				return 6.2f;
			}
		} else {
			if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
				return 6.2f;
			}else {
				return 6.2f / uiManager.gameAspectRatioFloat;
			}
		}
	}
}
