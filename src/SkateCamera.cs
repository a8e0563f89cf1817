/*
 * Chase camera that each LateUpdate places itself behind targetPlayer at a damped yaw and a
 * speed-dependent distance. It rolls with speed, widens the field of view when the player goes
 * fast and counts down the screen effects switched on by power-ups. Each On method enables an
 * effect and sets its remaining seconds, and LateUpdate turns it off when time runs out. Awake
 * must run before any of them, since it fetches the vortex and grayscale effects from this object.
 * Trigger volumes tagged CameraTurnRight or CameraTurnLeft start coroutines that ease tiltAngle,
 * which LateUpdate multiplies by the smoothed speed to roll the view.
 */
using System.Collections;
using UnityEngine;

public class SkateCamera : Singleton<SkateCamera> {
    public Transform target;
    public float FOV = 50;
    public float distance = 20;
    public float maxDist = 4;
    public float maxFOV = 80.0f;
    public float height = 5;
    public float heightDamping = 2;
    public float rotationSnapTime = 0.3f;
    public float grindTiltFactor = 3;
    public float grindTiltSpeed = 15;
    /// <summary>
    /// Direction, +1 or -1, in which the vortex angle and centre drift; LateUpdate flips it when
    /// they pass their limits.
    /// </summary>
    private int drunkEffectChange = 1;
    public float lookAtHeight;
    public PlayerLogic targetPlayer;
    public float distanceSnapTime;
    public float distanceMultiplier;
    /// <summary>
    /// Distance behind the aim point, chosen each frame by the active mode; in normal play it is
    /// damped rather than set.
    /// </summary>
    private float usedDistance;
    /// <summary>
    /// Flipped by ToggleViewDir; when false the wanted yaw is the target's yaw plus 180, which
    /// views the player from the front.
    /// </summary>
    private bool lookForward = true;

    //cinematic vars
    public float endingDistance = 2.0f;
    public float startingDistance = 2.0f;
    public float shakeAmount = 0.01f;
    public float tiltChange = 5.0f;

    private float wantedRotationAngle;
    private float wantedHeight;

    private float currentRotationAngle;
    private float currentHeight;

    private Vector3 wantedPosition;

    private float yVelocity = 0.0f;
    private float zVelocity = 0.0f;

    //Power Up visual

    private VortexEffect drunkEffect;
    float drunkDuration;

    public GlowEffect warpEffect;
    float warpDuration;

    GrayscaleEffect hourglassEffect;
    float hourglassDuration;

    public GlowEffect gooeffect;
    float gooeffectDuration;

    protected Vector3 startPos;
    protected Quaternion startRot;

    /// <summary>
    /// Aim point for placement and look-at: the target position, shifted sideways by auxDist toward
    /// the lane when the player is on the left or right spline and not swapping lanes. On the left
    /// spline it moves along target.right, on the right spline the opposite way.
    /// </summary>
    public Vector3 TargetPos {
        get {
            Spline center = targetPlayer.characterLogic.MyTrack.mainTrackCenter;
            Spline cheatedSpline = targetPlayer.characterLogic.MySpline;

            Vector3 myTarget = target.position;
            if (targetPlayer.characterLogic.LaneSwapping || this.auxDist == -1) {
                //do nothing
            } else {
                if (cheatedSpline != center) {
                    if (cheatedSpline == targetPlayer.characterLogic.MyTrack.mainTrackLeft) {
                        myTarget += this.auxDist * target.right;
                    } else {
                        myTarget += -this.auxDist * target.right;
                    }
                }
            }

            return myTarget;
        }
    }
    /// <summary>
    /// The value -1 turns off the lane shift in TargetPos.
    /// </summary>
    private float auxDist = -1;

    /// <summary>
    /// Calling an On method again restarts its timer with the new length rather than adding to what
    /// is left.
    /// </summary>
    public void DrunkVisionOn(float timeToLast) {
        drunkEffect.enabled = true;
        drunkDuration = timeToLast;
    }

    public void DrunkVisionOff() {
        drunkEffect.enabled = false;
    }

    public void WarpVisionOn() {
        warpEffect.enabled = true;
        warpDuration = 0.5f;
    }

    /// <summary>
    /// Shares warpEffect with WarpVisionOn but lasts only 0.1 s; whichever is called last sets the
    /// remaining time.
    /// </summary>
    public void BoostOn() {
        warpEffect.enabled = true;
        warpDuration = 0.1f;
    }

    public void WarpVisionOff() {
        warpEffect.enabled = false;
    }

    public void HourglassVisionOn(float timeToLast) {
        hourglassEffect.enabled = true;
        hourglassDuration = timeToLast;
    }

    public void HourglassVisionOff() {
        hourglassEffect.enabled = false;
    }

    public void GooVisionOn(float timeToLast) {
        gooeffect.enabled = true;
        gooeffectDuration = timeToLast;
    }

    public void GooVisionOff() {
        gooeffect.enabled = false;
    }

    /// <summary>
    /// warpEffect and gooeffect come from the public fields, while the vortex and grayscale effects
    /// are found on this object. All four start disabled, so nothing shows until a power-up turns
    /// one on.
    /// </summary>
    void Awake() {
        startPos = transform.position;
        startRot = transform.rotation;
        drunkEffect = GetComponent<VortexEffect>();
        drunkEffect.enabled = false;
        warpEffect.enabled = false;
        hourglassEffect = GetComponent<GrayscaleEffect>();
        hourglassEffect.enabled = false;
        gooeffect.enabled = false;
    }
    /// <summary>
    /// Awake runs before Start, so startPos is already captured and the camera returns to its scene
    /// placement.
    /// </summary>
    void Start() {
        ResetGame();
    }

    /// <summary>
    /// Clears the targets and velocities used for damping, so the next race does not start with
    /// motion left over from the last one.
    /// </summary>
    public void ResetGame() {
        transform.position = startPos;
        transform.rotation = startRot;
        wantedRotationAngle = 0;
        wantedHeight = 0;
        currentRotationAngle = 0;
        currentHeight = 0;
        wantedPosition = Vector3.zero;
        yVelocity = 0.0f;
        zVelocity = 0.0f;
    }

    public void ToggleViewDir() {
        lookForward = !lookForward;
    }

    /// <summary>
    /// Speed used for the roll, stepped 0.1 per frame toward the player's speed so the roll lags
    /// sudden changes; for example, going from 10 to 12 takes 20 frames.
    /// </summary>
    public float charspeed;

    void LateUpdate() {
        // The whole frame is skipped while the game is paused, with no target, or with the player
        // disabled.
        if (GameLogic.Instance.IsPaused() || target == null || !targetPlayer.enabled)
            return;

        if (charspeed > targetPlayer.characterLogic.MySpeed) {
            charspeed -= 0.1f;
        } else if (charspeed < targetPlayer.characterLogic.MySpeed) {
            charspeed += 0.1f;
        }
        // Damping starts from the transform's actual height and yaw each frame.
        currentHeight = transform.position.y;
        currentRotationAngle = transform.eulerAngles.y;
        Vector3 usedCenter;
        // The match-end and forceRotation modes both orbit slowly: the camera turns 4 degrees per
        // second and then wants its own new yaw, at a quarter of the normal height and looking 1
        // unit up. The two modes differ only in distance.
        if (targetPlayer.MatchHasEnded()) {
            transform.Rotate(Vector3.up, 4 * Time.deltaTime);
            wantedRotationAngle = transform.rotation.eulerAngles.y;
            wantedHeight = TargetPos.y + (height / 4.0f);
            usedCenter = new Vector3(0, 1, 0);
            usedDistance = endingDistance;
        } else if (forceRotation) {
            transform.Rotate(Vector3.up, 4 * Time.deltaTime);
            wantedRotationAngle = transform.rotation.eulerAngles.y;
            wantedHeight = TargetPos.y + (height / 4.0f);
            usedCenter = new Vector3(0, 1, 0);
            usedDistance = startingDistance;
        } else {
            wantedRotationAngle = lookForward ? target.eulerAngles.y : target.eulerAngles.y + 180.0f;
            wantedHeight = TargetPos.y + height;
            usedCenter = new Vector3(0, this.lookAtHeight, 0);
            // The wanted distance is distance plus maxDist scaled by speed over maximum speed,
            // clamped to 0..maxDist, with no extra while TimeTailGating is above zero. For
            // example, distance 20, maxDist 4 and half speed give 22.
            usedDistance = Mathf.SmoothDampAngle(usedDistance, distance + (targetPlayer.mountCharacter.TimeTailGating <= 0.0f?Mathf.Clamp(  this.maxDist * (targetPlayer.characterLogic.MySpeed / targetPlayer.characterLogic.MaximumSpeedPossible), 0, this.maxDist ):0), ref zVelocity, distanceSnapTime);
        }

        if (drunkEffect.enabled) {
            // The angle moves toward 70 times the direction at 5 degrees per second, while the
            // centre drifts 0.5 units per second. For example, centre x starting at 0 passes 1
            // after about 2 seconds and the drift reverses.
            drunkEffect.angle = Mathf.MoveTowards(drunkEffect.angle, drunkEffectChange * 70, Time.deltaTime * 5);
            drunkEffect.center.x += 0.1f * drunkEffectChange * 5 * Time.deltaTime;
            if ((drunkEffect.angle) > 90.0f || drunkEffect.center.x > 1f) {
                drunkEffectChange = -1;
            }
            if ((drunkEffect.angle) < -90.0f || drunkEffect.center.x < -1f) {
                drunkEffectChange = 1;
            }

            // Each timer counts down only while its effect is enabled.
            drunkDuration -= Time.deltaTime;
            if (drunkDuration <= 0) {
                DrunkVisionOff();
            }
        }

        if (hourglassEffect.enabled) {
            hourglassDuration -= Time.deltaTime;
            if (hourglassDuration <= 0) {
                HourglassVisionOff();
            }
        }

        if (gooeffect.enabled) {
            gooeffectDuration -= Time.deltaTime;
            if (gooeffectDuration <= 0) {
                GooVisionOff();
            }
        }

        if (warpEffect.enabled) {
            warpDuration -= Time.deltaTime;
            if (warpDuration <= 0) {
                WarpVisionOff();
            }
        }

        // rotationSnapTime drops to 0.1 once the yaw exactly reaches its target, and nothing here
        // raises it again, so later turns are followed faster.
        currentRotationAngle = Mathf.SmoothDampAngle(currentRotationAngle, wantedRotationAngle, ref yVelocity, rotationSnapTime);
        if (currentRotationAngle == wantedRotationAngle) {
            this.rotationSnapTime = 0.1f;
        }

        // Height is not damped: it snaps straight to wantedHeight each frame.
        currentHeight = wantedHeight;

        wantedPosition = this.TargetPos;
        wantedPosition.y = currentHeight;
        // The camera sits at the aim point at the wanted height, pushed usedDistance back along
        // the damped yaw; for example, yaw 0 and distance 20 puts it 20 units along -Z.
        wantedPosition += Quaternion.Euler(0, currentRotationAngle, 0) * new Vector3(0, 0, -usedDistance);


        transform.position = wantedPosition;

        // The look-at point is raised by usedCenter, which is lookAtHeight in normal play or 1
        // unit in the orbit modes.
        transform.LookAt(this.TargetPos + usedCenter); 
        if (targetPlayer != null) {

            trickModeAmpl -= Time.deltaTime;
            if (trickModeAmpl < 0) {
                trickModeAmpl = 0;
            }

            trickModeTime += Time.deltaTime;
            if (targetPlayer.MatchHasEnded()) {
                // After the match ends, the field of view eases back to 50 at 14 degrees per
                // second.
                Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, 50, 14 * Time.deltaTime);
            } else {
                // Rolls about the view axis by tiltAngle times charspeed. Lerp clamps its factor,
                // and Time.time * 0.1 reaches 1 after ten seconds, after which the full roll
                // applies at once.
                transform.rotation = Quaternion.Lerp(transform.rotation, transform.rotation * Quaternion.Euler(0, 0, tiltAngle * charspeed), Time.time * 0.1f);
                // Above the base maximum speed the field of view widens toward maxFOV; otherwise
                // it returns to FOV three times faster. The rate scales with speed, for example 20
                // degrees per second at speed 20.
                if (targetPlayer.characterLogic.MySpeed > targetPlayer.mountCharacter.BaseStats.maxSpeed) {
                    Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, maxFOV, (targetPlayer.characterLogic.MySpeed) * Time.deltaTime);
                } else {
                    Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, FOV, (targetPlayer.characterLogic.MySpeed) * 3 * Time.deltaTime);
                }
            } 
        }
        // Shake follows the local player, not targetPlayer. The random offset, up to shakeAmount,
        // does not build up because the position is set afresh from wantedPosition every frame.
        if ( GameLogic.Instance.ThePlayer.characterLogic.MyGear == GameLogic.Instance.ThePlayer.characterLogic.MaxGear || GameLogic.Instance.ThePlayer.characterLogic.boostMode) {
            gameObject.transform.localPosition = Random.insideUnitSphere * shakeAmount + gameObject.transform.localPosition;
        }
    }

    /// <summary>
    /// Window callback for the immediate-mode GUI, with sliders for height (0 to 10), distance (0.1
    /// to 20) and lookAtHeight (0 to 10); DragWindow lets the window be moved.
    /// </summary>
    void DoMyWindow(int windowID) {
        GUILayout.BeginVertical();
        height = GUILayout.HorizontalSlider(height, 0.0F, 10.0F);
        GUILayout.Space(20);
        distance = GUILayout.HorizontalSlider(distance, 0.1F, 20.0F);
        GUILayout.Space(20);
        lookAtHeight = GUILayout.HorizontalSlider(lookAtHeight, 0.0F, 10.0F);
        GUILayout.EndVertical();
        GUI.DragWindow();
    }

    /// <summary>
    /// Coroutines are started by name so StopCoroutine with the same string can cancel them.
    /// Entering a turn stops the opposite easing first, so the two never fight over tiltAngle.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (GameLogic.Instance.ThePlayer && GameLogic.Instance.ThePlayer.characterLogic) {
            if (other.tag == "CameraTurnRight") {
                StopCoroutine("ReduceTilt");
                StartCoroutine("IncrementTilt", tiltChange);
            }
            if (other.tag == "CameraTurnLeft") {
                StopCoroutine("IncrementTilt");
                StartCoroutine("ReduceTilt", -tiltChange);
            }
        }
    }

    /// <summary>
    /// Leaving a turn eases tiltAngle back to 0 from whichever side it went to; unlike entry, this
    /// does not check ThePlayer.
    /// </summary>
    private void OnTriggerExit(Collider other) {

        if (other.tag == "CameraTurnRight") {
            StopCoroutine("IncrementTilt");
            StartCoroutine("ReduceTilt", 0f);
        }

        if (other.tag == "CameraTurnLeft") {
            StopCoroutine("ReduceTilt");
            StartCoroutine("IncrementTilt", 0.0f);
        }
    }
    public float tiltAngle;

    /// <summary>
    /// Adds 0.01 per physics step and clamps the last step onto tiltTarget, so the exact comparison
    /// ends the loop; for example, 0 to 5 takes 500 steps. If the angle already exceeds the target,
    /// the first step clamps straight down to it.
    /// </summary>
    public IEnumerator IncrementTilt(float tiltTarget) {

        do {
            tiltAngle += 0.01f;
            if (tiltAngle >= tiltTarget) {
                tiltAngle = tiltTarget;
            }
            yield return new WaitForFixedUpdate();
        } while (tiltAngle != tiltTarget);
    }

    /// <summary>
    /// Mirror of IncrementTilt: it subtracts 0.01 per physics step and clamps at tiltTarget,
    /// snapping up at once if the angle is already below it.
    /// </summary>
    public IEnumerator ReduceTilt(float tiltTarget) {
        do {
            tiltAngle -= 0.01f;
            if (tiltAngle <= tiltTarget) {
                tiltAngle = tiltTarget;
            }
            yield return new WaitForFixedUpdate();
        } while (tiltAngle != tiltTarget);
    }

    private float trickModeTime;
    private float trickModeAmpl;
    public bool forceRotation;
}
