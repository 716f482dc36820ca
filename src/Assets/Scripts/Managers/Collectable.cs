using UnityEngine;
using System.Collections;

/// <summary>
/// Base for pooled pickups. Collect flips the flags and calls OnCollect. After limboTime the item
/// deactivates.
/// </summary>
public abstract class Collectable : MonoBehaviour
{

    // Determines wether the collectable is in the scene and 
    // can be collected. Useful for pooling.
    [HideInInspector]
    public bool isActive { get; protected set; }

    // Determines wether the collectable was collected in the scene. 
    // Useful for pooling and animations.
    public bool isCollected { get; protected set; }

    // Determines the line that the collectable object was generated on.
    public Line line { get; set; }

    // Value of the collected item: e.g. number of coins.
	public int value = 1;

    // Letter shown on the collectable when it is a letter.
    public string letter = "";

    // Determines the image of the Friend shown on the screen for collecting its Data Box.
    public Sprite profilePicture;

    // Activates the collectable.
    public abstract void Activate();

    // Action to run when the item is collected.
    protected abstract void OnCollect();

    // Time for the collectable to stay collected before deactivated.
    protected float limboTime = 3f;

	/// <summary>
	/// Start runs once per object. Reused pool items rely on Activate to reset the flags.
	/// </summary>
	void Start() {
		isActive = true;
		isCollected = false;
	}

    // Handles the logic to run when collecting the item.
    public void Collect()
    {
        isActive = false;
        isCollected = true;
        OnCollect();
    }

    /// <summary>
    /// Overrides must call base.Update, or the limbo countdown never deactivates the item.
    /// </summary>
    protected virtual void Update() {
		if (isCollected && limboTime > 0f) {
			limboTime -= Time.deltaTime;
			
			if (limboTime <= 0f)
			{
				Deactivate();
			}
		}
	}
	
	public virtual void Deactivate() {
        if (line != null)
            line.Unregister(gameObject);
	}
	
	/// <summary>
	/// Runs even if the item was collected, so Deactivate can be reached both from here and from
	/// the limbo countdown.
	/// </summary>
	public void DeactivateOnTime(float time)
	{
		StartCoroutine(IE_DeactivateOnTime(time));
	}
	
	private IEnumerator IE_DeactivateOnTime(float time) {
		yield return new WaitForSeconds(time);
		
		Deactivate();
    }
}
