/*
 * On the frame after Start, opens the lobby's daily bonus popup, using a macOS variant on that
 * platform, unless the stored attendance date already equals today's local date.
 */
using UnityEngine;
using UniRx;
using System;

public class DailyBonusChecker : MonoBehaviour
{
    private void Start()
    {
        Observable.NextFrame().Subscribe(_ =>
        {
            Check();
        });
    }

    private void Check()
    {
        DateTime attenDateTime = Singleton<UserDataManager>.Instance.AttenDateTime.Value;

        // Only the date parts are compared, in local time, so an attendance at 23:59 yesterday
        // still shows the popup today.
        if (attenDateTime == DateTime.MinValue || attenDateTime.Date != DateTime.Now.Date)
        {
            if (Application.platform == RuntimePlatform.OSXPlayer)
            {
                Singleton<LobbyUIManager>.Instance.Popup(eLobbyUI.DailyBonusOsx, false);
            }
            else
            {
                Singleton<LobbyUIManager>.Instance.Popup(eLobbyUI.DailyBonus, false);
            }
        }
    }
}
