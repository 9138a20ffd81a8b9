/*
 * Plays a loading animation while Awake loads the FF13Battle scene additively. Start plays the
 * first light, each OnLightTweenerFinish call plays the next one, the last light starts the lock
 * icon rotation, and OnRotationTweenerFinish then plays the left and right tweens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingUIScene : MonoBehaviour
{

    public List<TweenAlpha> lights;
    public TweenPosition leftTween, rightTween;
    public TweenRotation lockIcon;

    private int mCurrentIndex;
    private bool _bLoadingAnimFinish = false;
    private bool _bLoadingFinish = false;

    void Awake()
    {
        Application.LoadLevelAdditiveAsync("FF13Battle");
    }


    // Use this for initialization
    void Start()
    {
        mCurrentIndex = 0;
        // lights needs at least one entry, or this index throws.
        lights[mCurrentIndex].PlayForward();
    }

    public void OnLightTweenerFinish()
    {
        //判斷是否是最後一個燈光動畫  如果是  通知圖標旋轉  再由圖標旋轉去打開左右兩邊開門動畫 
        if (mCurrentIndex + 1 == lights.Count)
        {
            lockIcon.PlayForward();
            return;
        }
        mCurrentIndex++;

        lights[mCurrentIndex].PlayForward();
    }

    public void OnRotationTweenerFinish()
    {
        leftTween.PlayForward();
        rightTween.PlayForward();
    }
}
