/*
 * Drives the player character: it spawns the equipped skin or character model, turns trigger
 * contacts into injuries, pickups and bomb defusing, and runs timed effects each frame. Update
 * polls BombManager for defusing, counts down the water-splash delay and the magnet time, and
 * calls Blink. SetInjure, reached from car triggers, FellIntoWater and outside callers, plays
 * sounds and animations, reports to quests and analytics, and calls GameMaster.RemoveArmor. A hit
 * taken while health is above 1 makes the player immortal and starts a blink that IE_StopBlinking
 * ends 2.5 s later. CharacterReset returns the model and all timed state to their starting values.
 */
using UnityEngine;


public class Player : MonoBehaviour
{
    /// <summary>
    /// Gets the Animator of each spawned model through its pyrotechnist field, and is told about
    /// defusing, hits, falls and water jumps.
    /// </summary>
    public AnimationController animationController;


    public GameObject empBombAnimationPrefab;
    /// <summary>
    /// Created from empBombAnimationPrefab on the first EMP animation and reused on every later
    /// one.
    /// </summary>
    private GameObject empBombAnimationObject;


    public Transform               playerPos;
    public TweenPosition           playerPosTo;

    public GameObject              splashParticleObject;
    public ParticleWaterSplash     splashParticle;
    /// <summary>
    /// Seconds left before the splash effect and sound fire. A value of zero or below means no
    /// splash is pending.
    /// </summary>
    public float                   showSplashParticleForTime = -1;

	public GameObject[] playerModel;
	/// <summary>
	/// Looked up by the index GetEquippedSkin returns, so an entry's position in the array, not its
	/// skinType, decides which model spawns.
	/// </summary>
	public SkinStruct[] playerSkinModel;


    private BombManager bombManager;

    public Shader blinkingShader;
    public Shader basicShader;
    /// <summary>
    /// Shared material whose shader is swapped between blinkingShader and basicShader. Blink drives
    /// its _Blink float.
    /// </summary>
    public Material blinkingMaterial;
    /// <summary>
    /// Current _Blink value, eased toward BlinkTo each frame. BlinkTo starts at 0, so the first
    /// blink fades down from 1.
    /// </summary>
    float actualBlink = 1;
    private float BlinkTo;
    /// <summary>
    /// Pause at the start of each invulnerability window before blinking begins. IE_StopBlinking
    /// and CharacterReset set it back to 0.5 s.
    /// </summary>
    float blinkDelay = 0.5f;

    /// <summary>
    /// While true, SetInjure ignores every hit type except water.
    /// </summary>
    public bool immortal;
    /// <summary>
    /// Remaining magnet seconds, counted down in Update only while the game is unpaused.
    /// </summary>
    public float magnetTime;
    public ParticleSystem magnetParticle;
    public ParticleSystem dropRewardParticle;
    public ParticleSystem hitParticle;
    public GameObject stars;
    public bool canMove = true;
    /// <summary>
    /// StartStars sets this for two seconds while the stars object is shown.
    /// </summary>
    public bool frozen;

    private void Start()
    {
        // Cached here because Update reads isDefusing every frame.
        bombManager = Singleton<BombManager>.Instance;
        GameObject skinObject;
        // The model becomes a child of this transform. ResetCharacterModel repeats this same
        // choice after destroying the children.
        if(Singleton<SkinPreferences>.Instance.IsSkinEquipped())
        {
            skinObject = Instantiate(playerSkinModel[Singleton<SkinPreferences>.Instance.GetEquippedSkin()].model, transform, false);
        }
        else
        {
            // characterEquipped is cast to an index into playerModel, so the array order must
            // follow that enum's values.
            skinObject = Instantiate(playerModel[(int)Singleton<GameSettings>.Instance.data.characterEquipped], transform, false);
        }
        // Hands the new model's Animator to the controller, so its animation calls reach this
        // model.
        animationController.pyrotechnist = skinObject.GetComponent<Animator>();
    }

    private void Update()
    {
        if(bombManager.isDefusing)
        {
            animationController.Defusing = true;
        }
        else
        {
            animationController.Defusing = false;
        }

        // Counts down the delay set by FellIntoWater. The effect fires once, on the frame the
        // value reaches zero or below, and the check stays false until a new fall sets it.
        // Example: at 60 fps, 0.7 s fires after about 42 frames.
        if (showSplashParticleForTime > 0)
        {
            showSplashParticleForTime -= Time.deltaTime;
            if(showSplashParticleForTime <= 0)
            {
                Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.JumpWater);
                // Places the splash under the player's x and z at a fixed height, not at the
                // player's own height.
                splashParticleObject.transform.position = new Vector3(playerPos.position.x,-0.172f,playerPos.position.z);
                // Turning the object off and on in the same frame restarts the particle effect
                // even if it is already active.
                splashParticleObject.SetActive(false);
                splashParticleObject.SetActive(true);
            }
        }
        // Called every frame, paused or not. Blink itself does nothing while paused.
        Blink();

        if(!GameStateManager.isPaused)
        {
            // The >= 0 guard stops the countdown once it goes negative, so an expired timer rests
            // just below zero.
            if (magnetTime >= 0)
            {
                magnetTime -= Time.deltaTime;
            }
            // The particle stops while half a second of magnet time is still left. Example: with
            // magnetTime at 3, it stops after about 2.5 s.
            if (magnetTime < 0.5f && magnetParticle.isPlaying)
            {
                magnetParticle.Stop();
            }
        }

    }

    void OnTriggerEnter(Collider col)
    {

        // The car's facing comes from the sign of its x scale. Positive knocks the player RIGHT;
        // zero or negative knocks the player LEFT.
        if (col.tag.Equals("Car"))
        {
            bool dir = false;
            if (col.gameObject.transform.localScale.x > 0) dir = true;

            if (dir) SetInjure(Bounce.Direction.RIGHT, InjureType.car);
            else SetInjure(Bounce.Direction.LEFT, InjureType.car);

        }


        // Every one of these tags needs a Collectable component. Collect is called only while that
        // component reports isActive.
        if (col.tag.Equals("Coin") || col.tag.Equals("Time") || col.tag.Equals("Magnet") || col.tag.Equals("FBBox") || col.tag.Equals("Letter") || col.tag.Equals("Flash") || col.tag.Equals("Emp"))
        {
            Collectable c = col.GetComponent<Collectable>();
            if (c.isActive)
            {
                c.Collect();
            }
        }

        if(col.tag.Equals("Bomb"))
        {
            // Paired with OnTriggerExit, so defusing runs only while the player stays inside the
            // bomb's trigger.
            col.GetComponent<BaseBomb>().StartDefusing();
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("Bomb"))
        {
            col.GetComponent<BaseBomb>().StopDefusing();
        }
    }

    /// <summary>
    /// Blocks movement, tints the splash to the water and arms the delayed splash in Update;
    /// fromStep uses 0.9 s instead of 0.7 s. The injury goes through SetInjure's water case, which
    /// runs even while immortal.
    /// </summary>
    public void FellIntoWater(Material waterMaterial, bool fromStep = false)
    {
        canMove = false;
        splashParticle.ChangeColor(waterMaterial);
        if (fromStep)
        {
            showSplashParticleForTime = 0.9f;
        }
        else
        {
            showSplashParticleForTime = 0.7f;
        }
        animationController.JumpToWater();
        SetInjure(Bounce.Direction.NONE, InjureType.water);
        Debug.Log("FellIntoWater");

    }

    /// <summary>
    /// Plays the water-jump animation for water deaths, stops the magnet particle and the defusing
    /// sound, logs the cause, then ends the game through GameMaster.
    /// </summary>
    public void SetDeath(DeathType deathType)
    {

        switch (deathType)
        {
            case DeathType.none: Debug.Log("Death-Quick"); break;
            case DeathType.water: animationController.JumpToWater();Debug.Log("Death-Water"); break;
        }

        RaycastHit hit;

        string hitName = string.Empty;

        if (Physics.Raycast(new Vector3(-15.5f, -10, gameObject.transform.position.z), new Vector3(0, 1, 0), out hit))
        {
             hitName = "Name: " + hit.collider.transform.parent.name;
        }
        else if (Physics.Raycast(new Vector3(-15.5f, -10, gameObject.transform.position.z+1), new Vector3(0, 1, 0), out hit))
        {
             hitName = "Name: " + hit.collider.transform.parent.name;
        }
        if(magnetParticle.isPlaying)
        {
            magnetParticle.Stop();
        }
        Singleton<AudioManager>.Instance.soundAudioSourceDefusing.Stop();
        Analytics.Instance.logDeathEvent(deathType.ToString());
        Singleton<GameMaster>.Instance.EndGame();

    }

    public void SetAlive()
    {
    
    }

    /// <summary>
    /// Applies one hit of the given type. It returns with no effect when health is 0 or below, or
    /// while paused unless ignorePause is set. The health check runs first, so no analytics event
    /// is logged once health is gone.
    /// </summary>
    public void SetInjure(Bounce.Direction direction = Bounce.Direction.DOWN, InjureType type = InjureType.none, bool ignorePause = false)
    {
        int random = -1;
        if (Singleton<GameMaster>.Instance.health <= 0) return;

        bool fall = false;

        // fall is read before RemoveArmor changes health. Above 1, the hit path runs (Hit
        // animation, immortal, blinking); at exactly 1, the Fall animation plays and no
        // invulnerability starts. Example: health 2 gives Hit; health 1 gives Fall.
        if (Singleton<GameMaster>.Instance.health > 1) fall = true;

        if (GameStateManager.isPaused && !ignorePause) return;
        // Logged before the immortal check, so hits ignored during invulnerability still reach
        // analytics.
        Analytics.Instance.logInjureEvent(type.ToString());

        // Water skips the immortal check, so falling into water costs armor even during
        // invulnerability.
        if(!immortal || type == InjureType.water )
        {
            switch (type)
            {
                case InjureType.car:
                    Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CarHit);
                    Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.CarHit, 1);
                    if (fall)
                    {
                        immortal = true;
                        blinkingMaterial.shader = blinkingShader;
                        animationController.Hit(direction);
                        // IE_StopBlinking clears immortal and restores basicShader after 2.5 s.
                        StartCoroutine(IE_StopBlinking());
                        // With int bounds, Random.Range excludes the upper bound, so it returns 0
                        // to 4. Each of the five voice lines below has an equal chance.
                        random = UnityEngine.Random.Range(0, 5);
                        if(random == 0)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit,0.5f,true);
                        }
                        else if(random == 1)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit2, 0.5f, true);
                        }
                        else if(random == 2)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit3, 0.5f, true);
                        }
                        else if(random == 3)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Medic, 0.5f, true);
                        }
                        else if(random == 4)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Help, 0.5f, true);
                        }

                    }
                    else
                    {
                        animationController.Fall(direction);
                        // Here the range is 0 to 2, so only the three hit voices can play, never
                        // Medic or Help.
                        random = UnityEngine.Random.Range(0, 3);
                        if(random == 0)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit , 0.5f, true);
                        }
                        else if(random == 1)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit2, 0.5f, true);
                        }
                        else if(random == 2)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit3, 0.5f, true);
                        }
                    
                    }
                    Singleton<GameMaster>.Instance.RemoveArmor(1, DeathType.car);

                    hitParticle.Play();
                    // Shake strength differs by type: 0.25 for cars, 0.35 for explosions and 0.15
                    // for sniper hits; minigame hits do not shake.
                    Singleton<GameMaster>.Instance.cameraShake.Shake(0.5f, new Vector3(0.25f,0.25f,0));
                    break;
                case InjureType.explosion:
                    // Explosions play no voice line, unlike car and sniper hits.
                    Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.ExplosionHit, 1);
                    if (fall)
                    {
                        immortal = true;
                        blinkingMaterial.shader = blinkingShader;
                        animationController.Hit(direction);
                        StartCoroutine(IE_StopBlinking());

                    }
                    else
                    {
                        animationController.Fall(direction);
                    }
                    Singleton<GameMaster>.Instance.RemoveArmor(1, DeathType.explosion);

                    hitParticle.Play();
                    Singleton<GameMaster>.Instance.cameraShake.Shake(0.8f, new Vector3(0.35f, 0.35f, 0));
                    break;
                case InjureType.sniper:
                    Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.SniperHit, 1);
                    if (fall)
                    {
                        immortal = true;
                        blinkingMaterial.shader = blinkingShader;
                        animationController.Hit(direction);
                        StartCoroutine(IE_StopBlinking());

                        random = UnityEngine.Random.Range(0, 5);
                        if (random == 0)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit , 0.5f, true);
                        }
                        else if (random == 1)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit2 , 0.5f, true);
                        }
                        else if (random == 2)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit3 ,0.5f, true);
                        }
                        else if (random == 3)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Medic, 0.5f, true);
                        }
                        else if (random == 4)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Help, 0.5f, true);
                        }


                    }
                    else
                    {
                        animationController.Fall(direction);
                        random = UnityEngine.Random.Range(0, 3);
                        if (random == 0)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit, 0.5f, true);
                        }
                        else if (random == 1)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit2, 0.5f, true);
                        }
                        else if (random == 2)
                        {
                            Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Hit3, 0.5f, true);
                        }

                    }
                    Singleton<GameMaster>.Instance.RemoveArmor(1, DeathType.sniper);

                    hitParticle.Play();
                    Singleton<GameMaster>.Instance.cameraShake.Shake(0.5f, new Vector3(0.15f, 0.15f, 0));
                    break;
                // Water plays no animation, sound or particle here. FellIntoWater plays the jump
                // animation before calling in.
                case InjureType.water:
                    Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.WaterHit, 1);
                    Singleton<GameMaster>.Instance.RemoveArmor(1, DeathType.water);
                    break;
                case InjureType.minigame:
                    // The minigame voice plays whatever fall is, before the branch below.
                    random = UnityEngine.Random.Range(0, 3);
                    if (random == 0)
                    {
                        Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Noo, 0.5f, true);
                    }
                    else if (random == 1)
                    {
                        Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Noo2, 0.5f, true);
                    }
                    else if (random == 2)
                    {
                        Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.DearGod, 0.5f, true);
                    }

                    // Unlike the other hit paths, this one starts invulnerability without a Hit
                    // animation.
                    if (fall)
                    {
                        immortal = true;
                        blinkingMaterial.shader = blinkingShader;
                        StartCoroutine(IE_StopBlinking());
                    }
                    else
                    {
                        animationController.Fall(direction);
                    }
                    Singleton<GameMaster>.Instance.RemoveArmor(1, DeathType.minigame);

                    hitParticle.Play();
                    break;
            }
        }
    }
    
    /// <summary>
    /// Destroys every child of this transform, not only the model, then spawns the equipped model
    /// again. Destroy takes effect at the end of the frame, so the old model stays present for the
    /// rest of this frame.
    /// </summary>
    public void ResetCharacterModel()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        GameObject skinObject;
        if (Singleton<SkinPreferences>.Instance.IsSkinEquipped())
        {
            skinObject = Instantiate(playerSkinModel[Singleton<SkinPreferences>.Instance.GetEquippedSkin()].model, transform, false);
        }
        else
        {
            skinObject = Instantiate(playerModel[(int)Singleton<GameSettings>.Instance.data.characterEquipped], transform, false);
        }
        animationController.pyrotechnist = skinObject.GetComponent<Animator>();


    }

    /// <summary>
    /// Restores the start-of-run state: a new model, movement allowed, no invulnerability or blink,
    /// magnet cleared, animator reset, and splash and stars hidden.
    /// </summary>
    public void CharacterReset()
    {

        ResetCharacterModel();

        canMove = true;
        immortal = false;
        blinkingMaterial.shader = basicShader;
        blinkingMaterial.SetFloat("_Blink", 1);
        blinkDelay = 0.5f;
        magnetTime = 0;
        magnetParticle.Stop();
        animationController.Defusing = false;
        animationController.Reset();
        splashParticleObject.SetActive(false);
        stars.SetActive(false);
        frozen = false;
    }

    public void StartEmpBombAnimation()
    {
        StartCoroutine(IE_EmpBombAnimation());
    }
    


    private System.Collections.IEnumerator IE_EmpBombAnimation()
    {
        if (empBombAnimationObject == null)
        {
            empBombAnimationObject = Instantiate(empBombAnimationPrefab);
        }
        // The effect starts at the player's position and does not follow the player afterwards.
        empBombAnimationObject.transform.position = transform.position;
        empBombAnimationObject.SetActive(true);

        // Calling ResetToStart before PlayForward restarts both tweens from their first frame on
        // every call.
        empBombAnimationObject.GetComponent<TweenScale>().ResetToStart();
        empBombAnimationObject.GetComponent<TweenScale>().PlayForward();

        empBombAnimationObject.GetComponent<TweenTextureOffset>().ResetToStart();
        empBombAnimationObject.GetComponent<TweenTextureOffset>().PlayForward();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Emp);

        // Renderer.material gives this renderer its own material instance, so fading it leaves
        // other users of the material unchanged.
        Material mat = empBombAnimationObject.GetComponent<MeshRenderer>().material;
        Color color = Color.white;
        color.a = 0.8f;
        mat.SetColor("_TintColor", color);
        float time = 0.5f;
        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();
        // Holds full tint for one second, then fades for 0.5 s. Alpha drops 5 per second, so from
        // 0.8 it reaches zero after about 0.16 s; the object is hidden when the 0.5 s loop ends.
        yield return new WaitForSeconds(1);
        while (time > 0)
        {
            time -= Time.deltaTime;
            color.a -= Time.deltaTime * 5;
            mat.SetColor("_TintColor", color);
            yield return endFrame;
        }
        empBombAnimationObject.SetActive(false);
    }

    /// <summary>
    /// Ends invulnerability 2.5 s after a hit. It clears immortal, restores basicShader and full
    /// _Blink, and resets the 0.5 s delay for the next hit.
    /// </summary>
    public System.Collections.IEnumerator IE_StopBlinking()
    {
        yield return new WaitForSeconds(2.5f);
        immortal = false;
        blinkingMaterial.shader = basicShader;
        blinkingMaterial.SetFloat("_Blink", 1);
        blinkDelay = 0.5f;
    }

    /// <summary>
    /// Pairs a skin type with its model prefab for the playerSkinModel array.
    /// </summary>
    [System.Serializable]
    public struct SkinStruct
    {
        public SkinPreferences.SkinType skinType;
        public GameObject model;
    }

    /// <summary>
    /// Freezes the player for two seconds with the stars shown. Each call starts its own timer, so
    /// a repeat call within the window is ended by the earlier timer.
    /// </summary>
    public void StartStars()
    {
        frozen = true;
        stars.SetActive(true);
        StartCoroutine(IE_StopStars());
    }

    public System.Collections.IEnumerator IE_StopStars()
    {
        yield return new WaitForSeconds(2f);
        frozen = false;
        stars.SetActive(false);
    }

    /// <summary>
    /// Runs only while unpaused and immortal. After blinkDelay runs out, actualBlink eases 25% of
    /// the way to BlinkTo each frame; once it is within 0.1, the target flips between 0 and 1.
    /// Example: from 1 toward 0 it passes 0.75, 0.56 and 0.42 and needs nine frames to get under
    /// 0.1, so the rate follows frame rate, not time.
    /// </summary>
    public void Blink()
    {
        if (!GameStateManager.isPaused && immortal)
        {
            if (blinkDelay > 0)
            {
                blinkDelay -= Time.deltaTime;
                return;
            }
            if (Mathf.Abs(actualBlink - BlinkTo) > 0.1f)
            {
                actualBlink = Mathf.Lerp(actualBlink, BlinkTo, 0.25f);
                blinkingMaterial.SetFloat("_Blink", actualBlink);
            }
            else
            {
                if (BlinkTo == 0)
                {
                    BlinkTo = 1;

                }
                else
                {
                    BlinkTo = 0;
                }
            }
        }

    }


    public void DropRewards()
    {
        dropRewardParticle.Play();
    }
}
