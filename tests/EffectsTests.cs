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
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheBlurFadesInOverItsBlendTimeEachTimeItIsEnabled()
    {
        GameHost.EnterHall();
        GameObject go = new GameObject("BlurCamera");
        go.AddComponent<Camera>();
        Blur2 blur = go.AddComponent<Blur2>();
        blur.BlendTime = 2f;
        Assert.Equal(0f, blur.blendPerc);

        Frames(4, 0.25f);
        Assert.Equal(0.5f, blur.blendPerc, 2);
        Frames(8, 0.25f);
        Assert.Equal(1f, blur.blendPerc);

        blur.enabled = false;
        blur.enabled = true;
        Assert.Equal(0f, blur.blendPerc);
    }

    [Fact]
    public void InvertColorDrawsTheCameraViewThroughItsInvertMaterialAfterEachRender()
    {
        GameHost.EnterHall();
        GameObject go = new GameObject("InvertCamera");
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<InvertColor>();
        Frames(1, 0.1f);
        Assert.Equal("Hydra/Post/InvertColor", GL.lastMaterial.shader.name);
        Assert.Equal(camera.pixelRect.width, GL.lastViewport.width);
        Assert.Equal(new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 0f, 0f) }, GL.lastVertices);
    }

    [Fact]
    public void AutoPlaySoundPlaysItsClipsOneAfterAnotherThenStops()
    {
        GameHost.EnterHall();
        GameObject go = new GameObject("Sounds");
        AutoPlaySound player = go.AddComponent<AutoPlaySound>();
        player.AudioClips = new Sound[] { NewSound(SoundEnum.GENERAL_GAMESTART, 1f), NewSound(SoundEnum.UI_VICTORY, 1f) };
        List<string> calls = FMOD.SoundSystem.Calls;
        int start = calls.Count;

        Frames(1, 0.1f);
        Assert.Equal(new[] { "PlayOneShot event:/SFX/GENERAL_GAMESTART" }, calls.GetRange(start, calls.Count - start));
        Frames(5, 0.1f);
        Assert.Equal(1, calls.Count - start);
        Frames(8, 0.1f);
        Assert.Equal("PlayOneShot event:/SFX/UI_VICTORY", calls[calls.Count - 1]);
        Frames(30, 0.1f);
        Assert.Equal(2, calls.Count - start);
    }

    private static Sound NewSound(SoundEnum id, float length)
    {
        Sound sound = new Sound();
        sound.m_uniqueID = id;
        sound.m_clip = new AudioClip();
        sound.m_clip.length = length;
        return sound;
    }

    [Fact]
    public void TheCameraSliderButtonsMoveTheCameraBetweenItsTwoPoses()
    {
        GameHost.EnterHall();
        Camera camera = Camera.main;
        Assert.NotNull(camera);
        GameObject go = new GameObject("CameraSlider");
        new GameObject("Add").transform.parent = go.transform;
        new GameObject("Sub").transform.parent = go.transform;
        UICameraSlider slider = go.AddComponent<UICameraSlider>();
        slider.slider = new GameObject("slider").AddComponent<UISlider>();
        slider.slider.value = 0f;
        slider.avtStartPosition = new Vector3(0f, 0f, 0f);
        slider.avtEndPosition = new Vector3(0f, 0f, 10f);
        slider.Initialize();
        Assert.Equal(0f, camera.transform.position.z, 3);

        UIEventListener.Get(go.transform.FindChild("Add").gameObject).onClick(null);
        UIEventListener.Get(go.transform.FindChild("Add").gameObject).onClick(null);
        Assert.Equal(2f, camera.transform.position.z, 3);
        UIEventListener.Get(go.transform.FindChild("Sub").gameObject).onClick(null);
        Assert.Equal(1f, camera.transform.position.z, 3);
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
        Assert.Equal(0f, blur.blendPerc);
        Frames(2, 0.25f);
        Assert.Equal(0.5f, blur.blendPerc, 2);
        Frames(4, 0.25f);
        Assert.Equal(1f, blur.blendPerc);
    }

    [Fact]
    public void TheLaunchScreenPlaysTheStartSoundOnce()
    {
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
