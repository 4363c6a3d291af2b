/*
 * Cycles an Image through listImg, switching sprite every intervalSec while the component is
 * enabled.
 */
using UniRx;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageAni : MonoBehaviour
{
    [SerializeField] private double intervalSec;
    [SerializeField] private List<Sprite> listImg;

    Image image;

    void Awake()
    {
        this.image = GetComponent<Image>();
    }

    void OnEnable()
    {
        var imgCount = listImg.Count;
        if (imgCount > 0)
        {
            // The index wraps with modulo; for example, 3 sprites give 0,1,2,0. TakeUntilDisable
            // ends the timer on disable, so each OnEnable starts a fresh one.
            Observable.Interval(TimeSpan.FromSeconds(intervalSec)).TakeUntilDisable(this)
                .Select(count => (int)(count % imgCount)).Subscribe(frame => SetFrame(frame));
        }
    }

    void SetFrame(int frame)
    {
        this.image.sprite = listImg[frame];
    }
}
