/*
 * Collectable whose only addition is the addedTime amount it carries.
 */
using UnityEngine;

public class TimePickup : Collectable { 
    public float addedTime;
}
