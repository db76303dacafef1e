/*
 * Keeps an in-memory record of achievements keyed by GameAchievment. The first report of an
 * achievement creates its entry with an id of "rft." plus the enum name. A completion is logged
 * only the first time it is reported.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreSystem
{
    internal static Dictionary<GameAchievment, IOSAchievement> achievements = new Dictionary<GameAchievment, IOSAchievement>();

    /// <summary>
    /// Marks the achievement completed, once.
    /// </summary>
    public static void ReportFinishedAchievment(GameAchievment a)
    {
        IOSAchievement ach;
        if (!achievements.TryGetValue(a, out ach))
        {
            ach = new IOSAchievement();
            ach.id = "rft." + a;
            achievements[a] = ach;
        }
        if (ach.completed)
        {
            return;
        }
        ach.completed = true;
        Debug.Log("成就完成：" + ach.id);
    }
}
