using UnityEngine;
using System.Collections;

public class CharacterLogic : PlayerBase
{
    //The stats for this character, such as speed modifiers
    public CharacterStats	CharStats;
    //The current track the kart is on
    private Track			currentTrack;
    //The spline the kart is currently driving down
    private Spline			spline;
    //The next spline the kart will drive down
    private Spline			splineNext;
    //The main spline the kart spawns on
    private Spline			splineStart;
    //The position on the spline the kart currently is at
    private float			splinePosition;
    //Boolean for whether the kart is currently switching lanes
    public bool				laneSwap = false;
    //Enable for the switching of lanes
    private bool			laneSwapEnable = true;
    //Timer for the lane switching
    private float			laneSwapTime;
    //The lane swap max time
    public float			laneSwapMaxTime = 0.4f;
    //Lane swap-specific distance
    private float			laneSwapDistance = 8.0f;
    //The distance between the target spline and the target position
    private float			distanceTargetSpline;
    //The lane-swapping start and target positions
    private Vector3			positionStart;
    private Vector3			positionTarget;
    //The lane-swapping start and target rotations
    private Quaternion		rotationStart;
    private Quaternion		rotationTarget;
    //The maximum speed the kart can have, multiplied by item usages
    public float			MaxSpeedAllowed;
    //The maximum speed the kart can achieve in its current gear
    float					topSpeed { get { return mountCharacter.BaseStats.maxSpeed + MyGear * mountCharacter.BaseStats.maxSpeed * CharStats.topSpeedModifier + mountCharacter.TimeTailGating * mountCharacter.BaseStats.tailGateModifier * mountCharacter.BaseStats.maxSpeed; } }
    //The maximum speed of the ski when crouching
    private float			crouchTopSpeed;
    //The current acceleration, depending on whether the player is going forwards or backwards
    private float			accel;
    //The current speed of the kart
    private float			speed;
    public float MySpeed { get { return this.speed; } set { this.speed = value; } }
    //The current gear of the kart
    private int				gear;
    public int MyGear {
        get { return this.gear;}
        // Clamps the gear to the range -1 to MaxGear, so with MaxGear 1 only -1, 0 and 1 exist.
        set { gear = (value > MaxGear) ? MaxGear : (value < -1) ? -1 : value;}
        
    }
    public int MaxGear { get { return 1; } }
    //The timer for the nitro - when it reaches a certain point, no more nitro can be spent
    private float			nitroTimer;
    //The track the character is currently on
    public Track			MyTrack { get { return currentTrack; } set { currentTrack.DismountFromSpline(spline, this.gameObject); currentTrack = value; currentTrack.MountOnSpline(currentTrack.mainTrackCenter, this.gameObject); } }
    //The spline the character is currently on
    public Spline			MySpline { get { return spline; } set { spline = value; currentTrack.MountOnSpline(spline, this.gameObject); } }
    //The next spline the character will be driving down
    public Spline			MyNextSpline { get { return splineNext; } set { splineNext = value; } }
    //The spline the character should spawn on
    public Spline			SplineToStartOn { get { return splineStart; } set { splineStart = value; } }
    //The position on the spline the character is currently at
    public float			MySplinePos { get { return splinePosition; } set { splinePosition = value; } }
    //The distance the character has currently travelled on the spline
    private float			distanceTravelled;
    //Whether or not the kart is currently switching lanes
    public bool				LaneSwapping { get { return laneSwap; } }

    //Swaps the current and the next spline and stops the lane switching
    public void InvertLaneSwap()
    {
        Spline previous = spline;
        // Assigned through the properties so the track registration follows the swap.
        MySpline = splineNext;
        MyNextSpline = previous;
        laneSwap = false;
    }
    //The time it takes to switch lanes
    public float			TimeToSwapLanes { get { return laneSwapMaxTime; } }

    //Whether the character is currently in "hit" mode: hit mode denotes that he's been hit with an item,
    //and thus is in a non-controllable state
    public  bool			hitMode = false;
    //The effect behind an intangibility state
    private FlickerObject	intangibleEffect;
    //The timer

    private float			hitTime;
    //Whether or not the character has been hit with a boost
    [HideInInspector]
    public bool				boostMode = false;
    //Whether or not the character has been hit with a slowdown
    [HideInInspector]
    public bool				slowMode = false;
    //Whether the kart has run out of nitro and geared down
    [HideInInspector]
    public bool				slowedDown;
    //The time remaining for the boost
    private float			boostTime = 0.0f;
    //The slowdown time
    private float			slowTime = 0.0f;
    //The boost speed
    private float           boostSpeed = 0.4f;
    //The slowdown speed
    private float           slowSpeed = 0.4f;
    //When an item hits the character, he is rendered intangible for a short while
    //The intangibility time
    private float			intangibleTime = 2.0f;
    //The time before the invincibility worn-out
    private float			invincibleCounter = 2.0f;
    //The length of invincibility effect
    private float			invincibleTime = 2.0f;
    //The counter for intangibility time (the time after getting hit for which the player can't get hit)
    private float			intangibleCounter = 2.0f;
    //The time spent in ring of fire
    private float			ringOfFireCounter = 2.0f;
    //The length of ring of fire effect
    private float			ringOfFireTime = 2.0f;
    //Whether the kart has been hitted by boost-sabotager
    public bool				canBoost = true;

    [System.Serializable]
    public class CharacterStats
    {
        //The modifier for charater top speed - use to differentiate between characters in terms
        //of their time trial speed potentials
        public float	topSpeedModifier = 0.1f;
        //The nitro - how much time of accelerator spending the kart has before he must
        //refill the tank
        public float	NitroSpendTimer = 3.0f;
        //The nitro filling to spending ratio
        public float	NitroFillSpeed = 0.5f;
        //the boost speed modifier
        public float	boostModifier = 0.1f;
        //the slowdown speed modifier
        public float	slowModifier = 0.1f;
        //the boost time
        public float	boostTimeDecay = 2.0f;
        //the slowdown time
        public float	slowTimeDecay = 2.0f;
        //the max time for being in hit condition
        public float	maxHitTime = 5.0f;
    }

    /// <summary>
    /// Each counter counts up toward its time, and the effect is active while the counter is below
    /// it. Init sets each counter equal to its time, so all three start inactive.
    /// </summary>
    public bool IsIntangible() { return intangibleCounter < intangibleTime; }
    public bool IsInvincible() { return invincibleCounter < invincibleTime; }
    public bool IsRingOfFire() { return ringOfFireCounter < ringOfFireTime; }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        currentTrack = GameLogic.Instance.startupTrack;
        Init();
    }
    void Start()
    {
        // Records the lane Init chose, so later Init calls respawn the kart on the same lane.
        splineStart = spline;
    }
    public void Init()
    {
        currentTrack = GameLogic.Instance.startupTrack;
        laneSwap = false;
        laneSwapEnable = true;
        laneSwapTime = 0;
        laneSwapDistance = 8;
        distanceTargetSpline = 0;
        positionStart = Vector3.zero;
        positionTarget = Vector3.zero;
        rotationStart = Quaternion.identity;
        rotationTarget = Quaternion.identity;
        nitroTimer = CharStats.NitroSpendTimer;
        MyGear = 0;
        speed = 0.0f;
        hitTime = 0.0f;
        hitMode = false;
        boostMode = false;
        boostTime = 0.0f;
        // Example: maxSpeed 10 and boostModifier 0.1 give a boost of 1 unit per second.
        boostSpeed = mountCharacter.BaseStats.maxSpeed * CharStats.boostModifier;
        slowSpeed = mountCharacter.BaseStats.maxSpeed * CharStats.slowModifier;
        intangibleCounter = intangibleTime;
        invincibleCounter = invincibleTime;
        ringOfFireCounter = ringOfFireTime;
        MySplinePos = 0;

        // On the first Init splineStart is still null, so the kart starts on the left lane.
        MySpline = (splineStart == null) ? MyTrack.mainTrackLeft : splineStart;
        
        splineNext = null;
        if (spline != null)
            transform.position = spline.GetPositionOnSpline(splinePosition);
        GetComponent<Collider>().enabled = true;
        //Remove intangiblity effect
        if (intangibleEffect != null) { intangibleEffect.ShowTarget(); Destroy(intangibleEffect.gameObject); }
    }

    public bool CanSwitchLanes()
    {
        if (!laneSwap && laneSwapEnable)
        {
            return true;
        }
        return false;
    }

    public bool SwitchLaneLeft()
    {
        if (CanSwitchLanes())
        {
            // A left swap starts only from center or right, so on the left lane this returns
            // false. Only the target is set here; Update starts the swap.
            if (currentTrack.mainTrackCenter == spline)
            {
                MyNextSpline = currentTrack.mainTrackLeft;
                animationController.PlayAnimation(AnimationCalls.TurnLeft);
                return true;
            }
            else if (currentTrack.mainTrackRight == spline)
            {
                MyNextSpline = currentTrack.mainTrackCenter;
                animationController.PlayAnimation(AnimationCalls.TurnLeft);
                return true;
            }
        }
        return false;
    }

    public bool SwitchLaneRight()
    {
        if (CanSwitchLanes())
        {
            if (currentTrack.mainTrackCenter == spline)
            {
                MyNextSpline = currentTrack.mainTrackRight;
                animationController.PlayAnimation(AnimationCalls.TurnRight);
                return true;
            }
            else if (currentTrack.mainTrackLeft == spline)
            {
                MyNextSpline = currentTrack.mainTrackCenter;
                animationController.PlayAnimation(AnimationCalls.TurnRight);
                return true;
            }
        }
        return false;
    }

    public int NTimesSpeedIncreased
    {
        get
        {
            return gear;
        }
    }
    private Sounds primarySound;
    /// <summary>
    /// Speeds up the kart.
    /// </summary>
    public void SpeedUp()
    {
        // Requires speed above slowSpeed, so a standing kart cannot gear up.
        if (MyGear < MaxGear && speed > slowSpeed && canBoost)
        {
            MyGear++;
            soundController.PlayOver(Sounds.BoostOnOneShot);
			particleController.SetActiveParticle("onNitroUse",true);
        }
        if (!canBoost)
        {
            soundController.PlayTertiarySound(Sounds.BoostSabotaged, false, true);
        }
    }
    public void SlowDown()
    {
        // The slowedDown latch lets only one gear-down happen while it stays set.
        if (!slowedDown)
        {
            MyGear--;
            slowedDown = true;
        }
    }

    private float normTime;
    private Vector3 splinePos;
    private Vector3 v;
    private float t;
    private float originalSpeed;
    private float capspeed;

    /// <summary>
    /// Updates the position of the character on the current spline
    /// </summary>
    private void UpdatePositionOrientationOnSpline()
    {
        normTime = spline.ConvertDistanceToNormalizedParameter(splinePosition);
        splinePos = spline.GetPositionOnSpline(normTime);
        transform.position = splinePos;
        v = spline.GetTangentToSpline(normTime);
        v.Normalize();
        // A zero tangent stays zero after Normalize; the check keeps the previous rotation instead
        // of looking along a zero vector.
        if (v.magnitude > Mathf.Epsilon)
        {
            transform.rotation = Quaternion.LookRotation(v);
        }
    }
    public float SpeedCoefficient { get { return speed / mountCharacter.BaseStats.maxSpeed; } }
    /// <summary>
    /// Example: maxSpeed 10 with both modifiers at 0.1 gives 10 + 1 + 5 = 16.
    /// </summary>
    public float MaximumSpeedPossible { get { return mountCharacter.BaseStats.maxSpeed + ((mountCharacter.BaseStats.maxSpeed) * CharStats.boostModifier) + (mountCharacter.BaseStats.maxSpeed * 5 * CharStats.topSpeedModifier); } }
    public bool CanGearUp() { return MyGear < MaxGear && nitroTimer > 0; }
    /// <summary>
    /// Fraction of the tank left, from 0 when empty to 1 when full.
    /// </summary>
    public float NitroTimeCoefficient() { return nitroTimer / CharStats.NitroSpendTimer; }

    public void CancelLaneSwapping()
    {
        laneSwapEnable = true;
        laneSwap = false;
        laneSwapTime = 0;
        // Setting next equal to current stops Update from treating a swap as pending.
        MyNextSpline = MySpline;
    }
    private bool flag_boostStop;
    private bool flag_boostStart;
    public void NitroBehaviour()
    {
        if (MyGear == MaxGear)
        {
            // At max gear the tank drains one unit per second. When it runs out, the kart gears
            // down.
            nitroTimer -= Time.deltaTime;
            animationController.SetNitro(true);
            if (nitroTimer < 0)
            {
                nitroTimer = 0;
                SlowDown();
                // flag_boostStop keeps BoostOff from replaying on every frame the tank stays
                // empty.
                if(!flag_boostStop){
                    soundController.StopPlayOver ();
                    soundController.PlayOver (Sounds.BoostOff);
                }
				particleController.SetActiveParticle("onNitroUse",false);
                flag_boostStop = true;
            } else {
                flag_boostStop = false;
            }
        }
        else if (nitroTimer < CharStats.NitroSpendTimer && !hitMode && !slowMode)
        {
            // Refills at NitroFillSpeed per second. Example: a 3 s tank at 0.5 refills from empty
            // in 6 s. Refilling pauses while hit or slowed.
            nitroTimer += Time.deltaTime * CharStats.NitroFillSpeed;
        }
    }
    /// <summary>
    /// Behaviour for character that has been hit (after boost, slowdown, star item use)
    /// </summary>
    public void UpdateTimers()
    {
        if (intangibleCounter < intangibleTime)
        {
            intangibleCounter += Time.deltaTime;
        }
        if (invincibleCounter < invincibleTime)
        {
            invincibleCounter += Time.deltaTime;
            // The end sound plays only on the frame the counter crosses its limit.
            if (invincibleCounter >= invincibleTime)
            {
                soundController.PlayWeaponSound(Sounds.InvulnerabilityEnd, false, true);
            }
        }
        if (ringOfFireCounter < ringOfFireTime)
        {
            ringOfFireCounter += Time.deltaTime;
            if (ringOfFireCounter >= ringOfFireTime)
            {
                soundController.PlayWeaponSound(Sounds.RingOfFireEnd, false, true);
            }
        }
        if (boostTime > 0)
        {
            boostTime -= Time.deltaTime;
            // A slowdown cancels an active boost immediately.
            if (boostTime < 0 || slowMode) { 
            	boostMode = false;
            	boostTime = 0;
			particleController.SetActiveParticle("onNitroUse", false);
			}
        }
        if (slowTime > 0)
        {
            slowTime -= Time.deltaTime;
            if (slowTime < 0) { slowMode = false; slowTime = 0; }
        }
    }
    /// <summary>
    /// Update time for hit behaviour
    /// </summary>
    public void HitBehaviour()
    {
        hitTime -= Time.deltaTime;
        // Speed is held at zero for the whole hit.
        speed = 0;
        if (hitTime < 0)
        {
            hitMode = false;
            laneSwapEnable = true;
            laneSwap = false;
            // Starts a fresh intangibility window when control returns.
            intangibleCounter = 0;
        }
    }
    /// <summary>
    /// Logic for starting the lane swapping
    /// </summary>
    public void TriggeredLaneSwap()
    {
        laneSwapTime = 0.0f;
        // Looks ahead by the distance covered during the swap. Example: speed 20 and 0.4 s give a
        // target 8 units further along the next spline.
        laneSwapDistance = speed * laneSwapMaxTime;
        
        t = spline.ConvertDistanceToNormalizedParameter(MySplinePos);
        // Maps the parameter onto the target spline, because lanes can differ in length.
        t = MyTrack.ConvertParamToDifferentSpline(spline, MyNextSpline, t, transform.position);
        
        t = splineNext.ConvertNormalizedParameterToDistance(t);
        t += laneSwapDistance;
        // If the target point would lie past the end of the next spline, the swap is refused and
        // the kart stays on its lane.
        if (t < splineNext.Length)
        {
            t = Mathf.Repeat(t, splineNext.Length);
            distanceTargetSpline = t;
            t = splineNext.ConvertDistanceToNormalizedParameter(t);
            positionStart = transform.position;
            positionTarget = splineNext.GetPositionOnSpline(t);
            rotationStart = transform.rotation;
            rotationTarget = rotationStart;
            v = splineNext.GetTangentToSpline(t);
            v.Normalize();
            if (v.magnitude > Mathf.Epsilon)
            {
                rotationTarget = Quaternion.LookRotation(v);
            }
            laneSwap = true;
            soundController.PlaySecondarySound(Sounds.SwapLane, false, true);
            // Blocks a new swap until LaneSwapBehaviour or HitBehaviour re-enables it.
            laneSwapEnable = false;
        }
        else
        {
            MyNextSpline = spline;
            laneSwap = false;
			boostMode = false;
        }
    }
    /// <summary>
    /// Main logic for lane switching
    /// </summary>
    public void LaneSwapBehaviour()
    {
        laneSwapTime += Time.deltaTime;
        if (laneSwapTime >= laneSwapMaxTime)
        {
            // Snaps to the exact target at the end, so the interpolation never leaves the kart
            // slightly off the spline.
            transform.position = positionTarget;
            transform.rotation = rotationTarget;
            MySpline = splineNext;
            // Takes the distance precomputed on the new spline; the advance made on the old spline
            // during the swap is discarded.
            splinePosition = distanceTargetSpline;

            laneSwapEnable = true;
            laneSwap = false;
            laneSwapTime = 0.0f;
            soundController.currentSecondarySound = Sounds.None;
        }
        else
        {
            transform.position = Vector3.Lerp(positionStart, positionTarget, laneSwapTime / laneSwapMaxTime);
            transform.rotation = Quaternion.Slerp(rotationStart, rotationTarget, laneSwapTime / laneSwapMaxTime);

            t = laneSwapTime / laneSwapMaxTime;
            splinePosition += speed * Time.deltaTime;
            //Jump behaviour
            if (t > 0.5f)
            {
                t = 1 - t;
            }
        }
    }
    private int oldGear;
    /// <summary>
    /// Behaviour when moving on a spline
    /// </summary>
    public void MovingBehaviour()
    {
        originalSpeed = speed;
        speed = speed + accel * Time.deltaTime;
        // Cap for this frame from gear, slow and boost. Example: topSpeed 11, no slow, boostSpeed
        // 1 gives 12.
        capspeed = topSpeed - ((slowMode) ? slowSpeed : 0) + ((boostMode) ? boostSpeed : 0);

        primarySound = Sounds.None;
        if (Mathf.Abs(speed) > capspeed)
        {
            // Abs and Sign cap reverse speed to the same magnitude as forward speed.
            speed = Mathf.Sign(speed) * capspeed;
            primarySound = Sounds.TopSpeed;
        }
        else if (speed == 0)
        {
            primarySound = Sounds.EngineOn;
        }
        else
        {
            primarySound = Sounds.Accelerating;
        }
        if (slowMode)
        {
            primarySound = Sounds.SlowMode;
        }
        soundController.PlaySound(primarySound, false, true);
        if (slowedDown)
        {
            soundController.PlayTertiarySound(Sounds.Breaking, false, true);
        }
        else if (MyGear == MaxGear && oldGear != MyGear)
        {
            soundController.PlayOver(Sounds.BoostOnOneShot);
        }
        else if (oldGear != MyGear && oldGear == MaxGear)
        {
            if (!flag_boostStop) {
                soundController.StopPlayOver ();
                soundController.PlayOver (Sounds.BoostOff);
                flag_boostStop = true;
            } else {
                flag_boostStop = false;
            }
			particleController.SetActiveParticle("onNitroUse", false);
        }
        // This second cap applies to forward speed only, after the sound choice above, so it does
        // not switch the engine sound to TopSpeed.
        if (speed > MaxSpeedAllowed)
        {
            speed = MaxSpeedAllowed;
        }

        if (!StateTracker.g.flag_isMultiplayer)
        {
            // Averages this frame's old and new speed over deltaTime, so the distance matches the
            // speed ramp. Example: speeds 10 and 12 over 0.1 s advance 1.1 units.
            splinePosition = splinePosition + (speed + originalSpeed) / 2f * Time.deltaTime;
            // Clamped to the spline length so the lap check in Update can see splinePosition reach
            // exactly Length.
            splinePosition = Mathf.Clamp(splinePosition, 0.0f, spline.Length);
        }
        else if (photonView.isMine == true)
        {
            splinePosition = splinePosition + (speed + originalSpeed) / 2f * Time.deltaTime;
            splinePosition = Mathf.Clamp(splinePosition, 0.0f, spline.Length);
        }
        else
        {
            // Remote karts in multiplayer do not integrate speed; they ease toward the synced
            // position by a factor of 5 * deltaTime per frame, about 0.083 at 60 fps.
            splinePosition = Mathf.LerpUnclamped(splinePosition, playerLogic.splineSyncPosition, Time.deltaTime * 5f);
            splinePosition = Mathf.Clamp(splinePosition, 0.0f, spline.Length);
        }


        UpdatePositionOrientationOnSpline();
    }
    Vector3 currentPos;
    public void Update()
    {

        if (GameLogic.Instance.IsPaused() || spline == null || ( !GlobalInformation.instance.SinglePlayer && !PhNetworkManager.instance.CanGo()))
            return;
        // Nitro runs before movement, so a gear change this frame already affects topSpeed.
        NitroBehaviour();

        UpdateTimers();

        currentPos = transform.position;
        // Acceleration is reloaded every frame from the mount's base stats.
        accel = mountCharacter.BaseStats.acceleration;

        
        if (hitMode)
        {
            HitBehaviour();
        }
        else if (splineNext != null && splineNext != spline)
        {
            if (laneSwap)
            {
                LaneSwapBehaviour();
            }
            else
            {
                TriggeredLaneSwap();
            }
        }
        else
        {
            MovingBehaviour();
        }

        // Counts the actual world displacement, so lane swaps and hit frames count too.
        distanceTravelled += Vector3.Distance(transform.position, currentPos);

        //Lap counting code (old)
        if (splinePosition >= spline.Length && GameLogic.Instance.startupTrack.DoesTrackContainSpline(spline))
        {
            playerLogic.LapFinished();
        }
        // Recorded last, so MovingBehaviour next frame compares against the gear at the end of
        // this frame.
        oldGear = MyGear;
    }
    /// <summary>
    /// Loads the character with invinviblity
    /// </summary>
    /// <param name="timeLast">The timespan to start the invincibility in</param>
    public void MakeInvincible(float timeLast = 0)
    {
        // A timeLast of 0 means the full invincibleTime. Otherwise the counter starts at
        // invincibleTime - timeLast, leaving exactly timeLast. Example: timeLast 5 gives counter
        // -3 and 5 s remaining.
        invincibleCounter = (timeLast == 0) ? 0 : -(timeLast - invincibleTime);
        soundController.PlayWeaponSound(Sounds.InvulnerabilityStart, false, true);
    }
    /// <summary>
    /// Loads the character with ring of fire invinsibility
    /// </summary>
    /// <param name="timeLast">The timespan to start the invincibility in</param>
    public void MakeRingOfFire(float timeLast = 0)
    {
        // Same scheme as MakeInvincible: the counter starts at ringOfFireTime - timeLast, so
        // timeLast seconds remain.
        ringOfFireCounter = (timeLast == 0) ? 0 : -(timeLast - ringOfFireTime);
        soundController.PlayWeaponSound(Sounds.RingOfFireStart, false, true);
    }
    /// <summary>
    /// Receives the boost-sabotaging buff
    /// </summary>
    /// <param name="duration">The timespan of lowered efficiency</param>
	public void GetBoostSabotaged(float duration)
    {
		// Stopping by name means a new sabotage restarts the full window, and an earlier coroutine
		// cannot re-enable canBoost early. This works only because the coroutine is started by its
		// string name.
		StopCoroutine("DoBoostSabotaged");
        StartCoroutine("DoBoostSabotaged", duration);
    }
    public IEnumerator DoBoostSabotaged(float duration)
    {
        canBoost = false;
        yield return new WaitForSeconds(duration);
        canBoost = true;
    }

    /// <summary>
    /// Loads the character with boost parameters
    /// </summary>
    /// <param name="timeLast">Timespan to start the boost in</param>
    public void Boost(float timeLast = 0)
    {
        if (canBoost)
        {
            boostMode = true;
            boostTime = (timeLast == 0) ? CharStats.boostTimeDecay : timeLast;

		}
        else
        {
            soundController.PlayTertiarySound(Sounds.BoostSabotaged, false, true);
        }
    }

    /// <summary>
    /// Loads the character with slowdown parameters
    /// </summary>
    /// <param name="timeLast">Timespan to start the slowdown in</param>
    public void Slow(float timeLast = 0)
    {
        slowMode = true;
        particleController.SetActiveParticle("onHourGlassHit", true);
        slowTime = (timeLast == 0) ? CharStats.slowTimeDecay : timeLast;
        // Hides the hourglass particle once the slowdown time has passed.
        Invoke("TurnHourGlassHitOff", slowTime);
        // A slowdown also drops the kart out of nitro gear.
        MyGear = 0;
    }
    void TurnHourGlassHitOff()
    {
        particleController.SetActiveParticle("onHourGlassHit", false);
    }
    /// <summary>
    /// Kart gets hit logic
    /// </summary>
    private GameObject g;
    public void GetHit()
    {
        if (!GlobalInformation.instance.SinglePlayer && !photonView.isMine)
            return;

        if (GlobalInformation.instance.SinglePlayer)
        {
            GetHitLogic();
        }
        else
        {
            // In multiplayer only the owner gets here. AllViaServer runs GetHitLogic on every
            // client, the owner included, in server order.
            photonView.RPC("GetHitLogic", PhotonTargets.AllViaServer);
        }
    }
    [PunRPC]
    void GetHitLogic()
    {
        hitMode = true;
        hitTime = CharStats.maxHitTime;
        boostMode = false;
        boostTime = 0;
        speed = 0;
        // A negative start makes intangibility last hitTime + intangibleTime. Example: 5 + 2 = 7
        // s, the same span given to the flicker effect below.
        intangibleCounter = -hitTime;
        g = new GameObject("flickerEffect");
        intangibleEffect = g.AddComponent<FlickerObject>();
        intangibleEffect.target = gameObject;
        // Flicker length matches the intangibility span set above.
        intangibleEffect.duration = hitTime + intangibleTime;
        intangibleEffect.maxTime = blinkingTime;
        MyGear = 0;
        playerLogic.HitSomething();
        soundController.PlayCrashSound();
        soundController.PlaySound(Sounds.Hit, false, true);
        mountCharacter.ClearBomb();
        animationController.PlayAnimation(AnimationCalls.HitWeapon);
        particleController.SetActiveParticle("onNitroUse", false);
        soundController.stopSoundEffect();
        
    }
    /// <summary>
    /// Handles trigger enter for powerups
    /// </summary>
    /// <param name="other"></param>
    public float blinkingTime = 0.1f;
    private Collectable c;
    void OnTriggerEnter(Collider other)
    {
        //Character gets collectable logic
        if (other.tag.Equals("Collectable"))
        {
            c = other.GetComponent<Collectable>();
            c.Collect(this);
            playerLogic.Collect(c);

            //if person who collected is the player, he gets the note and the pickup coins
            if (GameLogic.Instance.ThePlayer.characterLogic == this)
            {
                GameLogic.Instance.ThePlayer.AddSilverCoins(GameLogic.Instance.ThePlayer.nCoinsForPickup);
                if (c.collectableKind == Collectable.CollectableKind.PICKUP)
                {
                    soundController.PlayOver(Sounds.PickupBox);
                    Singleton<AchievmentManager>.instance.AddAchievment(AchievmentType.CollectBox);
                }
                if (c.collectableKind == Collectable.CollectableKind.BOMB)
                {
                    soundController.PlayOver(Sounds.BombBox);
                    Singleton<AchievmentManager>.instance.AddAchievment(AchievmentType.CollectBombBox);
                }

            }
        }

        //Muting the particles if the player goes there
        if (other.tag.Equals("ParticleToggle") && this == GameLogic.Instance.ThePlayer.characterLogic)
        {
            GameLogic.Instance.ToggleParticles();
        }
    }
}
