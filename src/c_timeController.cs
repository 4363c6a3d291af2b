/*
 * Each tick method recomputes a remaining time in seconds from a deadline stored in GLOBAL_SM and
 * clears the matching flag once that time reaches zero. The methods share only GLOBAL_SM state,
 * and none of them moves a deadline. A cleared flag therefore stays cleared until other code sets
 * it again.
 */
using System;
using game.define;

/// <summary>
/// The lobby's countdowns: each one counts its deadline down in real time, and at zero the free key may be
/// checked with the server or the event ends.
/// </summary>
public static class c_timeController
{
    /// <summary>
    /// Clamped at zero, so a deadline already past gives 0 and never a negative count; a deadline
    /// 90.4 s ahead gives 90.4.
    /// </summary>
    static double Remain(DateTime until)
    {
        return Math.Max(0, (until - DateTime.Now).TotalSeconds);
    }

    public static void runFreeKeyTime()
    {
        // A negative waiting time means the key was already flagged, so nothing runs until other
        // code sets it back to zero or more.
        if (GLOBAL_SM.m_free_key_waiting_time < 0)
        {
            return;
        }
        GLOBAL_SM.free_key_nowtime = DateTime.Now;
        // The int cast drops fractions, so 0.7 s left becomes 0 and triggers the branch below one
        // tick early.
        GLOBAL_SM.free_key_remaintime = TimeSpan.FromSeconds((int)Remain(GLOBAL_SM.free_key_curtime));
        if (GLOBAL_SM.free_key_remaintime.TotalSeconds <= 0)
        {
            // Once: the lobby then asks the server whether the free key is due.
            GLOBAL_SM.m_free_key_waiting_time = -1;
            GLOBAL_SM.bFreeKey = true;
        }
    }

    public static void runThanksEventTime()
    {
        GLOBAL_SM.Thanks_Event_Time = (float)Remain(GLOBAL_SM.thanks_event_curtime);
        GLOBAL_SM.Thanks_Event_Finish_Time = (float)Remain(GLOBAL_SM.thanks_finish_curtime);
        // The event ends only when both its own timer and its finish timer have run out.
        if (GLOBAL_SM.Thanks_Event_Time <= 0 && GLOBAL_SM.Thanks_Event_Finish_Time <= 0)
        {
            GLOBAL_SM.Thanks_Event = false;
        }
    }

    public static void runChristmasEventTime()
    {
        GLOBAL_SM.Christmas_Event_Time = (float)Remain(GLOBAL_SM.christmas_event_curtime);
        GLOBAL_SM.Christmas_Event_Card_Skin_Time = (float)Remain(GLOBAL_SM.christmas_skin_curtime);
        // The card skin and the event run out independently; either flag can clear first.
        if (GLOBAL_SM.Christmas_Event_Card_Skin_Time <= 0)
        {
            GLOBAL_SM.Christmas_Card_Skin = false;
        }
        if (GLOBAL_SM.Christmas_Event_Time <= 0)
        {
            GLOBAL_SM.Christmas_Event = false;
        }
    }

    public static void runJewelEventTime()
    {
        GLOBAL_SM.Jewel_Event_Sale_Time = (float)Remain(GLOBAL_SM.jewel_event_sale_curtime);
        if (GLOBAL_SM.Jewel_Event_Sale_Time <= 0)
        {
            GLOBAL_SM.Jewel_Event = false;
        }
    }

    public static void runValentineDayEventTime()
    {
        GLOBAL_SM.Valentineday_Event_Sale_Time = (float)Remain(GLOBAL_SM.valentineday_event_sale_curtime);
        if (GLOBAL_SM.Valentineday_Event_Sale_Time <= 0)
        {
            GLOBAL_SM.Valentineday_Event = false;
        }
    }

    public static void runSyncEventTime()
    {
        GLOBAL_SM.Sync_Event_Time = (int)Remain(GLOBAL_SM.sync_event_curtime);
        if (GLOBAL_SM.Sync_Event_Time <= 0)
        {
            GLOBAL_SM.Sync_Event = false;
        }
    }

    public static void runPatrickEventTime()
    {
        GLOBAL_SM.Patrick_Event_Time = (int)Remain(GLOBAL_SM.patrick_event_curtime);
        if (GLOBAL_SM.Patrick_Event_Time <= 0)
        {
            GLOBAL_SM.Patrick_Event = false;
        }
    }
}
