/*
 * Moves a thrown fishing float through a state machine advanced each frame by Update. While Thrown
 * it falls under gravity until it reaches the water height of zero, or stops as HitObstacle when a
 * raycast hits something. It then waits a random 2 to 3 seconds, sinks for half a second when a
 * fish bites, and stops. ResetFloater sets the Thrown state and the bite timer before a throw;
 * onTakeOut records whether a fish was on the line, which hasFish then reports.
 */
using System;
using UnityEngine;



public class FishingRodFloater : MonoBehaviour
{
    [HideInInspector]
    public FishingRoadFloaterState state;
    [HideInInspector]
    public float timeLeftUntilFish;
    [HideInInspector]
    public float timeGoDown;
    [HideInInspector]
    public Vector3 velocity;

    public bool hasFish()
    {
        if (state == FishingRoadFloaterState.TakenOut_Fish)
        {
            return true;
        }
        return false;
    }

   public void ResetFloater()
    {
        state = FishingRoadFloaterState.Thrown;
        timeLeftUntilFish = UnityEngine.Random.RandomRange(2f, 3f);
    }
    /// <summary>
    /// Returns true for every state except Thrown, including HitObstacle and the taken-out states.
    /// </summary>
    public bool isInWater()
    {
        if (state == FishingRoadFloaterState.Thrown)
        {
            return false;
        }
        return true;
    }

    public void onTakeOut()
    {
        if (state == FishingRoadFloaterState.CaughtByFishAndStopped || state == FishingRoadFloaterState.CaughtByFish)
        {
            state = FishingRoadFloaterState.TakenOut_Fish;
        }else
        {
            state = FishingRoadFloaterState.TakenOut_NoFish;

        }
        SoundSystem.Singleton.OnRopeSound();
    }

    // Use this for initialization
    void Start()
    {

    }
    static Ray sr = new Ray();
    // Update is called once per frame
    void Update()
    {
        if (state == FishingRoadFloaterState.Thrown)
        {
            // Gravity is 0.9 units per second squared, applied to the velocity that is set from
            // outside.
            velocity.y -= 0.9f * Time.deltaTime;
            Vector3 nPos = transform.position + velocity * Time.deltaTime;

            sr.origin = transform.position;
            sr.direction = velocity.normalized;
            RaycastHit hit;
            // Casts only as far as this frame's movement, against layer mask 3584, so an obstacle
            // is found before the float passes through it.
            Physics.Raycast(sr, out hit, (velocity * Time.deltaTime).magnitude, 3584);
            if (hit.collider != null)
            {
                UIGamePlayMain.Singleton.API_ShowNotification("你只能在水里钓鱼。");
                state = FishingRoadFloaterState.HitObstacle;
                return;
            }
            // Water level is y = 0; crossing it clamps the float to the surface and starts the
            // bite countdown.
            if (nPos.y < 0)
            {
                state = FishingRoadFloaterState.Waiting;
                nPos.y = 0;
            }
            transform.position = nPos;
        }
        else if (state == FishingRoadFloaterState.Waiting)
        {

            timeLeftUntilFish -= Time.deltaTime;

            if (timeLeftUntilFish < 0)
            {
                state = FishingRoadFloaterState.CaughtByFish;
                timeGoDown = 0.5f;
            }

        }
        else if (state == FishingRoadFloaterState.CaughtByFish)
        {
            timeGoDown -= Time.deltaTime;
            // Sinks one unit per second, so over the 0.5 s of timeGoDown it drops about half a
            // unit.
            transform.position -= Vector3.up*Time.deltaTime;

            if (timeGoDown < 0)
            {
                state = FishingRoadFloaterState.CaughtByFishAndStopped;

            }
        }
    }
}
