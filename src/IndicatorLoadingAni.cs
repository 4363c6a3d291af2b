/*
 * Loops through the assigned frames, showing one at a time. It steps to the next frame every delta
 * seconds by rotating the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IndicatorLoadingAni : MonoBehaviour
{
    [SerializeField]
    private GameObject[] goAni;

    private List<GameObject> listAni;

    [SerializeField]
    private float delta = 0.1f;

    private float updateTime = 0.0f;
    
    private void Awake()
    {
        // Null slots are removed once here, so Update never touches them.
        listAni = goAni.Where(go => go != null).ToList();
    }

    private void Update()
    {
        if (listAni == null || listAni.Count <= 0)
        {
            return;
        }

        updateTime += Time.deltaTime;

        // Nothing changes until delta seconds have built up; at 60 fps with delta 0.1, one step
        // happens about every six frames.
        if (delta > updateTime)
        {
            return;
        }

        updateTime = 0;

        listAni.ForEach(go => go.SetActive(false));

        // The front frame is shown and then moved to the back, giving the order A, B, C, A and so
        // on.
        var go = listAni[0];
        go.SetActive(true);
        listAni.RemoveAt(0);
        listAni.Add(go);
    }
}
