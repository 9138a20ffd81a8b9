/*
 * Checks effects against engine time: the fuzzy screen lock's blur fade, the launch start sound
 * and the hall sparkle at each scene quality. Frames steps the engine a set number of times and
 * then fails the test if any step recorded an exception.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    private static void Frames(int count, float dt)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(dt);
        }
        // The check runs once after all steps, so an exception in any frame fails the test.
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheRoleLoginsFuzzyLockBlursTheScreenBehindFadingInOverTheBlendTime()
    {
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        UIScreenLockControl screenLock = Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().screenLockControl;
        Blur2 blur = screenLock.blurBackground.GetComponent<Blur2>();
        Assert.False(screenLock.blurBackground.activeInHierarchy);

        Assert.True(UIScreenReader.Tap("/UIRoot/ChooseRoleControl/confirmButton"));
        Assert.Equal(UIScreenLockControl.LockType.Fuzzy, screenLock.currentLockType);
        Assert.True(screenLock.blurBackground.activeInHierarchy);
        // Two 0.25 s steps give 0.5 s and a blendPerc of 0.5 to two decimals; four more reach 1.5
        // s, where blendPerc is exactly 1.
        Assert.Equal(0f, blur.blendPerc);
        Frames(2, 0.25f);
        Assert.Equal(0.5f, blur.blendPerc, 2);
        Frames(4, 0.25f);
        Assert.Equal(1f, blur.blendPerc);
    }

    [Fact]
    public void TheLaunchScreenPlaysTheStartSoundOnce()
    {
        // The count is taken before Start so that only this launch's calls are examined; 50 steps
        // of 0.1 s must add no second start sound.
        int start = FMOD.SoundSystem.Calls.Count;
        GameHost.Start(GameHost.OneServer);
        List<string> calls = FMOD.SoundSystem.Calls.GetRange(start, FMOD.SoundSystem.Calls.Count - start);
        Assert.Single(calls, "PlayOneShot event:/SFX/GENERAL_GAMESTART");
        Frames(50, 0.1f);
        Assert.Single(FMOD.SoundSystem.Calls.GetRange(start, FMOD.SoundSystem.Calls.Count - start), "PlayOneShot event:/SFX/GENERAL_GAMESTART");
    }

    [Fact]
    public void TheHallsSparkleIsLoadedOnlyAtTheBetterSceneQualities()
    {
        // The scene LOD is global, so it is restored in finally. At LOD 2 the sparkle has no
        // child, and at LOD 1 it has one ParticleSystem child.
        int lod = QualityMgr.SceneLOD;
        try
        {
            QualityMgr.SceneLOD = 2;
            GameHost.EnterHall();
            Assert.Equal(0, GameObject.Find("HallScene").transform.Find("sparkle").childCount);
            QualityMgr.SceneLOD = 1;
            GameHost.EnterHall();
            Transform sparkle = GameObject.Find("HallScene").transform.Find("sparkle");
            Assert.Equal(1, sparkle.childCount);
            Assert.NotNull(sparkle.GetChild(0).GetComponent<ParticleSystem>());
        }
        finally
        {
            QualityMgr.SceneLOD = lod;
        }
    }
}
