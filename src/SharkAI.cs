/*
 * Drives one shark each frame. While scared it swims back to the point where it started. Otherwise
 * it picks the nearest Buildable in BuildSystem and swims to it at its own depth. Once within
 * biteDistance it bites through applySharkDamage once per second, and it shows a notice only when
 * that call returns true.
 */
using UnityEngine;

/// <summary>
/// Swims to the nearest raft piece and bites it once a second; a hit scares it away for a while.
/// </summary>
public class SharkAI : MonoBehaviour
{
    public float speed = 1.5f;
    public float biteDistance = 1f;
    public float scaredSeconds = 10f;

    float biteTimer;
    float scaredLeft;
    Vector3 home;

    void Start()
    {
        home = transform.position;
    }

    Buildable findNearest()
    {
        Buildable nearest = null;
        float best = float.MaxValue;
        foreach (Buildable b in BuildSystem.Singleton.build)
        {
            // Pieces that have been destroyed compare equal to null through Unity's == operator,
            // so stale list entries are skipped.
            if (b == null)
            {
                continue;
            }
            float d = Vector3.Distance(b.transform.position, transform.position);
            if (d < best)
            {
                best = d;
                nearest = b;
            }
        }
        return nearest;
    }

    void swimTo(Vector3 target)
    {
        // Flattening the target keeps the shark at its own height, so LookAt only turns it
        // horizontally.
        target.y = transform.position.y;
        Vector3 d = target - transform.position;
        if (d.magnitude < 0.01f)
        {
            return;
        }
        transform.LookAt(target);
        // Min stops the shark from overshooting: one step never moves it further than the distance
        // left.
        transform.position += d.normalized * System.Math.Min(d.magnitude, speed * Time.deltaTime);
    }

    void Update()
    {
        if (BuildSystem.Singleton == null)
        {
            return;
        }
        if (scaredLeft > 0f)
        {
            scaredLeft -= Time.deltaTime;
            swimTo(home);
            return;
        }
        Buildable target = findNearest();
        if (target == null)
        {
            return;
        }
        Vector3 tp = target.transform.position;
        // The distance is measured on the shark's own plane, matching how swimTo flattens the
        // target.
        tp.y = transform.position.y;
        if (Vector3.Distance(tp, transform.position) > biteDistance)
        {
            swimTo(tp);
            return;
        }
        biteTimer -= Time.deltaTime;
        if (biteTimer > 0f)
        {
            return;
        }
        // The timer is reset only after a bite, and it starts at 0, so the first bite on arrival
        // happens at once.
        biteTimer = 1f;
        if (target.applySharkDamage())
        {
            UIGamePlayMain.Singleton.API_ShowNotification("鲨鱼摧毁了" + target.getStringName() + "!");
        }
    }

    public void onPlayerHitShark(ItemType t)
    {
        scaredLeft = scaredSeconds;
        UIGamePlayMain.Singleton.API_ShowNotification("你吓跑了鲨鱼！");
    }
}
