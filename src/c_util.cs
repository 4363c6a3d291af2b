using System;
using System.Collections;
using System.Globalization;
using BestHTTP;
using game.define;
using UnityEngine;

/// <summary>
/// Shared helpers of the NGUI lobby, the popups and the game: logs, number and time texts, the request-time
/// watchdog, the prefab loaders and the tooltips.
/// </summary>
public static class c_util
{
    // Seconds a request may take before the connection counts as lost.
    public const int REQUEST_TIMEOUT = 15;

    // Network log.
    public static void N_LOG(string msg)
    {
        Debug.Log("[N] " + msg);
    }

    // Lobby log.
    public static void L_LOG(string msg)
    {
        Debug.Log("[L] " + msg);
    }

    // Friends log.
    public static void F_LOG(string msg)
    {
        Debug.Log("[F] " + msg);
    }

    // 3000 gives "3,000".
    public static string c_tostring(int value)
    {
        return value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    // Seconds as minutes and seconds: 75 gives "01:15".
    public static string formatTime2(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return String.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    // A request has been sent: the watchdog in scPopup.Update times it from now.
    public static void setRequestTime()
    {
        GLOBAL_SM.startRequesttime = DateTime.Now;
        GLOBAL_SM.bConnect = true;
    }

    // True while the request sent last is still inside its time.
    public static bool remainRequestTime()
    {
        GLOBAL_SM.remainRequesttime = DateTime.Now - GLOBAL_SM.startRequesttime;
        return GLOBAL_SM.remainRequesttime.TotalSeconds < REQUEST_TIMEOUT;
    }

    // scPopup.Update shows the connection-lost popup on its next frame.
    public static void connectionLost()
    {
        GLOBAL_SM.bConnect = false;
        GLOBAL_SM.bConnectInit = false;
        GLOBAL_SM.bConnectionload = true;
    }

    // 0 when the request finished with a good answer, else the HTTP status or the request's state.
    public static int Https_State(HTTPRequest request)
    {
        if (request.State == HTTPRequestStates.Finished)
        {
            return request.Response.IsSuccess ? 0 : request.Response.StatusCode;
        }
        return -(int)request.State;
    }

    static GameObject Load(string path, string parentName, Vector3 localPosition)
    {
        UnityEngine.Object prefab = Resources.Load(path);
        if (prefab == null)
        {
            Debug.LogError("c_util: no prefab " + path);
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        GameObject parent = parentName == null ? null : GameObject.Find(parentName);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    // A popup under its parent (the Popup object).
    public static GameObject LoadPopupPrefab(string parentName, string path, string cameraName)
    {
        return Load(path, parentName, Vector3.zero);
    }

    // A row of a scrolled list under its grid.
    public static GameObject LoadScrollPopupPrefab(string parentName, string path, string cameraName)
    {
        return Load(path, parentName, Vector3.zero);
    }

    // A zone's map piece (its stage balls, stars, boxes and guidelines), 640 units above the one below.
    public static GameObject LoadStagePrefab(int zone, float scrollY)
    {
        return Load("Prefabs/Lobby/stage/stage_" + String.Format("{0:D2}", zone), "Map_Skin", new Vector3(0, 640 * zone + scrollY, 0) * CONST_VALUE.NGUI_SCALE);
    }

    // The number on a gate of the map (10, 20, ...).
    public static GameObject LoadLandmarkNum(GameObject mapSkin, int number)
    {
        GameObject go = Load("Prefabs/Lobby/ngui/landmark_num", mapSkin.name, Vector3.zero);
        go.name = "landmark_num" + number;
        go.GetComponentInChildren<UILabel>().text = number.ToString();
        return go;
    }

    // An in-game animation, placed by its caller.
    public static GameObject LoadSmoothMoves(string name)
    {
        return Load("Prefabs/Game/sm/" + name, null, Vector3.zero);
    }

    // A landmark of the map.
    public static GameObject LoadSmoothMoves2(string path, string parentName, Vector3 pos)
    {
        return Load(path, parentName, pos * CONST_VALUE.NGUI_SCALE);
    }

    // An effect on the map.
    public static GameObject LoadSmoothMoves3(string path, string parentName, Vector3 pos)
    {
        return Load(path, parentName, pos * CONST_VALUE.NGUI_SCALE);
    }

    // A treasure box opening on the map.
    public static GameObject LoadSmoothMoves4(string path, string parentName, Vector3 pos)
    {
        return Load(path, parentName, pos * CONST_VALUE.NGUI_SCALE);
    }

    public static void RemoveSprite(GameObject go)
    {
        if (go != null)
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    // A popup appears at full size, or goes.
    public static void popupAniStart(GameObject popup, bool show)
    {
        if (popup != null)
        {
            popup.transform.localScale = show ? Vector3.one : Vector3.zero;
        }
    }

    // The lock's tooltip: the keys still missing. Both tooltips are filled here and wait hidden for their click.
    public static void setTooltip(GameObject tooltip, int keys)
    {
        tooltip.GetComponentInChildren<UILabel>().text = keys.ToString();
        tooltip.SetActive(false);
    }

    // A reward box's tooltip: the stars still missing, and a key (type 1) or the box's coins (type 2).
    public static void setTooltip2(GameObject tooltip, int type, int zone, int box, int stars)
    {
        UILabel[] labels = tooltip.GetComponentsInChildren<UILabel>();
        labels[0].text = Math.Max(0, stars).ToString();
        if (labels.Length > 1)
        {
            labels[1].text = type == 1 ? "1" : c_tostring(int.Parse(c_xmlLoad.tBoxObj2[zone][box]["amount"]));
        }
        tooltip.SetActive(false);
    }

    // A friend's picture, downloaded into the row's material.
    public static IEnumerator drawUserPicture(Material material, string url, int idx)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            material.mainTexture = www.texture;
        }
        www.Dispose();
    }
}
