using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class that controls the character for the AI players.
/// </summary>
public abstract class AILogic : PlayerBase {
    
    /// <summary>
    /// Time the character should stay frozen if the current powerup affects our character.
    /// </summary>
    public float stupidTime = 2.0f;
    protected float thinkTime = 0.0f;                                               //Current time the AI has been thinking
    
    protected float TimeToCatchUp = 0f;
    protected float counterToCatchUp = 0f;
    public bool CatchUpOn = false;

    public float stupidCounter = 0f;                                                //Current time the character has been frozen.
    protected float decisionTime = 0.0f;                                            //Current time before deciding again if the AI will be moving to another lane.
    protected List<AIActions> currentTactic= new List<AIActions>();                 //Script that should excecute in order to avoid some track obstacles.
    protected bool dodgingTactic = false;                                           //If we are trying to dodge 
    protected float waitTime = 2.0f;                                                //waitTime for forced change of lanes.
    public LayerMask aiCollideObstacles;                                                   //Mask to know what the AI should take into account.
    public int dodgeChance;

    //CALLBACKS
    /// <summary>
    /// Callback from our Powerup script. Letting us know it has been picked up.
    /// </summary>
    /// <param name="powerup">ID.</param>
    /// <param name="pos">Track Spot.</param>
    public abstract void PickedUp(object powerup, int pos);                             //Called when picking a powerup up.
    protected abstract void UsePowerup();                                           //How to use powerups.
    protected abstract void DecideNitro();                                          //Will throw a nitro based on the situation of the AI
    protected abstract void DecideTowardsOtherChar(bool canDodgeLeft                    //Based on his characteristic, decide to move lanes going towards 
                                                    , bool canDodgeRight);          //other player.
                                                                                            

    /// <summary>
    /// Set the character stupidCounter.
    /// </summary>
    /// <param name="time"></param>
    public void GetStupid(float time)
    {
        // Leaves the character frozen for exactly `time` seconds, since Update raises the counter
        // back to stupidTime. With stupidTime 2 and time 1.5 the counter starts at 0.5. A time of
        // zero or less causes no freeze.
        stupidCounter = stupidTime - time;
    }

    /// <summary>
    /// Checks if character is stupid
    /// </summary>
    /// <returns>bool</returns>
    public bool InStupidMode()
    {
        // True while the counter is still climbing back to stupidTime after GetStupid.
        return stupidCounter < stupidTime;
    }

    //Functions
    #region AI_Functions
    void Awake()
    {
        // Starting at stupidTime means the character is not frozen when it spawns.
        stupidCounter = stupidTime;
    }


    /// <summary>
    /// Hides the base Start so that Init runs on spawn.
    /// </summary>
    new void Start()
    {
        Init();
    }

    /// <summary>
    /// Initializer
    /// </summary>
    public void Init()
    {
        // Leaves decisionTime and stupidCounter as they are, so a freeze or pending delay survives
        // a re-init.
        thinkTime = 0.0f;
        currentTactic.Clear();
        dodgingTactic = false;
        counterToCatchUp = 0f;
    }

    //Move the character near the player regardless of tactics.
    //There is no script behind this, but it can be useful as it is.

    void TeleportCharacterNearPlayer(CharacterLogic thePlayer)
    {
        characterLogic.MyTrack = thePlayer.MyTrack;
        // Random.Range on ints excludes the upper bound, so only 6 to 9 pick the left lane: 40%
        // left, 60% right.
        characterLogic.MySpline = (Random.Range(0, 10) > 5) ? characterLogic.MyTrack.mainTrackLeft : characterLogic.MyTrack.mainTrackRight;
        characterLogic.MyNextSpline = characterLogic.MySpline;
        currentTactic.Clear();
        decisionTime = 0f;
        // Places the character 10 to 19 units behind the player on the spline.
        characterLogic.MySplinePos = thePlayer.MySplinePos - Random.Range(10, 20);
    }

    /// <summary>
    /// Exctue AI action.
    /// </summary>
    /// <param name="action"></param>
    /// <param name="waitSuccess"></param>
    void AIAct(AIActions action, bool waitSuccess = false)
    {
        switch (action)
        {
            case AIActions.ChangeLaneLeft:

                if (characterLogic.SwitchLaneLeft() == true)
                {
                    // A negative value delays the next decision until the swap finishes plus the
                    // 0.1 gate in AIDecideBase.
                    decisionTime = -characterLogic.TimeToSwapLanes;
                }
                else if (waitSuccess)
                {
                    // A failed switch that was awaited clears both timers so the next decision is
                    // not delayed.
                    waitTime = 0.0f;
                    decisionTime = 0.0f;
                }
                break;
            case AIActions.ChangeLaneRight:
                if (characterLogic.SwitchLaneRight() == true)
                {
                    decisionTime = -characterLogic.TimeToSwapLanes;
                }
                else if (waitSuccess)
                {
                    waitTime = 0.0f;
                    decisionTime = 0.0f;
                }
                break;
            case AIActions.SlowDown:
                characterLogic.SlowDown();
                // Delays the next decision by about 1.1 seconds (the 1 second here plus the 0.1
                // gate).
                decisionTime = -1f;
                break;
            case AIActions.SpeedUp:
                characterLogic.SpeedUp();
                decisionTime = -1f;
                break;
            case AIActions.UsePowerup:
                UsePowerup();
                break;
        }
    }
    
    protected enum AIActions
    {
        ChangeLaneRight,
        ChangeLaneLeft,
        SlowDown,
        SpeedUp,
        UsePowerup,
    }

    /// <summary>
    /// Script of the AI.
    /// </summary>
    protected virtual void AIDecideBase()
    {
        Spline mySpline = characterLogic.MySpline;
        Track myTrack = characterLogic.MyTrack;
        float mySpeed = characterLogic.MySpeed;
        float mySplinePos = mySpline.ConvertDistanceToNormalizedParameter(characterLogic.MySplinePos);
        // Projects the position onto the neighbouring lanes so each lane is checked at the
        // matching spot.
        float mySplinePosOnLeft = myTrack.mainTrackLeft.Length * mySplinePos / mySpline.Length;
        float mySplinePosOnRight = myTrack.mainTrackRight.Length * mySplinePos / mySpline.Length;
        float mySplinePosOnCenter = myTrack.mainTrackCenter.Length * mySplinePos / mySpline.Length;
        bool canSwitchRight = true;
        bool canSwitchLeft = true;
        bool wasStupid = InStupidMode() ? false : playerLogic.LeaveLane;
        bool favLane = false;
        float min;
        float max;

        // Half-width of the window checked for a free area, as a fraction of the spline length.
        // With a length of 200 it is 0.01.
        float threshold = 2.0f / mySpline.Length;

        //If were not already, start dodging tactics
        //note This should be optimized, but this is the most understandable way of how I created the AI
        if (dodgingTactic == false)
        {
            // Lane checks only run when no tactic is queued, so a queued dodge is never
            // recalculated midway.
            if (mySpline == myTrack.mainTrackCenter)
            {
                //Shall we change lanes?
                min = mySplinePosOnRight - threshold;
                max = mySplinePosOnRight + threshold;
                if (myTrack.IsAreaFree(myTrack.mainTrackRight, min, max) == false)
                {
                    canSwitchRight = false;
                }
                min = mySplinePosOnLeft - threshold;
                max = mySplinePosOnLeft + threshold;
                if (myTrack.IsAreaFree(myTrack.mainTrackLeft, min, max) == false)
                {
                    canSwitchLeft = false;
                }
            }
            else if (mySpline == myTrack.mainTrackLeft)
            {
                // The left lane has no lane further left, so only the centre is checked.
                canSwitchLeft = false;
                //Obstacle 
                min = mySplinePosOnCenter - threshold;
                max = mySplinePosOnCenter + threshold;
                if (myTrack.IsAreaFree(myTrack.mainTrackCenter, min, max) == false)
                {
                    canSwitchRight = false;
                }
            }
            else
            {
                // The last case is the right lane, so only a move left to the centre is possible.
                min = mySplinePosOnCenter - threshold;
                max = mySplinePosOnCenter + threshold;
                if (myTrack.IsAreaFree(myTrack.mainTrackCenter, min, max) == false)
                {
                    canSwitchLeft = false;
                }
                // There is no lane further right.
                canSwitchRight = false;
            }

            //If we can change to the left or right track
            //Three scenarios. 
            if (wasStupid == true)
            {
                //First time after forced change of lanes. Try to recover and go back to the center.

                if (Random.Range(0, 10) < dodgeChance)
                {
                    // Clearing the flag means the skip happens once, not on every frame.
                    playerLogic.LeaveLane = false;
                    return;
                }
                currentTactic.Clear();
                decisionTime = 0.0f;
                //Go back to center
                if (canSwitchLeft == true)
                {
                    if (favLane)
                    {
                        if (canSwitchRight == true)
                        {
                            currentTactic.Add(AIActions.ChangeLaneRight);
                        }
                    }
                    else
                    {
                        currentTactic.Add(AIActions.ChangeLaneLeft);
                    }
                }
                else if (canSwitchRight == true)
                {
                    currentTactic.Add(AIActions.ChangeLaneRight);
                }
                
                if (currentTactic.Count == 0)
                {
                    //We waste some time
                    waitTime = (mySpeed * 0.9f) / 10;
                }
                dodgingTactic = true;
            }
            // This can run in the same frame as the recovery above and replaces its queue.
            if (mountCharacter.TimeTailGating > .2f)
            {
                //Tail gating protection
                currentTactic.Clear();
                decisionTime = 0.0f;
                //Go back to center
                if (canSwitchLeft == true)
                {
                    if (favLane)
                    {
                        if (canSwitchRight == true)
                        {
                            currentTactic.Add(AIActions.ChangeLaneRight);
                        }
                    }
                    else
                    {
                        currentTactic.Add(AIActions.ChangeLaneLeft);
                    }
                }
                else if (canSwitchRight == true)
                {
                    currentTactic.Add(AIActions.ChangeLaneRight);
                }

                if (currentTactic.Count == 0)
                {
                    //We waste some time
                    waitTime = (mySpeed * 0.9f) / 10;
                }
                dodgingTactic = true;
            }
        }

        // At most one queued action runs per decision, and each action pushes the next one further
        // back.
        if (decisionTime < 0.1f)
            return;

        //if decision time is up and there is a tactic. Execute tactic.
        if (currentTactic.Count > 0)
        {
            AIActions action = currentTactic[0];
            currentTactic.RemoveAt(0);
            AIAct(action);
        }
        else
        {
            // The dodge ends only when the queue is empty, which lets the lane checks run again on
            // the next decision.
            dodgingTactic = false;
            DecideNitro();
            // Limits chasing other characters to at most once every half second.
            if (thinkTime > 0.5f)
            {
                DecideTowardsOtherChar(canSwitchLeft, canSwitchRight);
                thinkTime = 0.0f;
            }
        }
    }
    #endregion AI_Functions


    //Readying for AI decisions
    #region AI_Updater
    /// <summary>
    /// Main Update loop.
    /// </summary>
    public void Update ()
    {
        // Timers do not advance while any of these hold, so freezes and delays pause with the
        // game.
        if (GameLogic.Instance.IsPaused() || characterLogic == null ||
            playerLogic.EndedRace ||
            characterLogic.IsIntangible() || characterLogic.MySpline == null ||
            InputManager.instance.dPausedState)
            return;

        float time = Time.deltaTime;
        decisionTime += time;
        thinkTime += time;
        if (stupidCounter < stupidTime)
            stupidCounter += time;
        AIDecideBase();
    }
    #endregion AI_Updater
}
