/*
 * Brings the game up from its Boot scene on a fresh setup for each test. Start destroys every
 * Singleton<> instance in the game assembly, resets the engine and the server, and points every
 * data, reply, update and web folder at a new temp folder before loading Boot. Settle is the
 * shared wait: Tap and Start both end with it, so each test step sees a screen with no engine or
 * server work left. EnterHall chains Start, SignIn and two login replies.
 */
using System;
using Xunit;
using System.IO;
using System.Reflection;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Starts the game the way the start does, on a fresh engine, server and data folder of its own.
/// </summary>
public static class GameHost
{
    public const string Terms = "Terms of Service: play fairly.";

    /// <summary>
    /// One group holding one recommended server. EnterHall passes it to Start, which writes it as
    /// the tdir file.
    /// </summary>
    public const string OneServer = "{ \"groups\": [ { \"name\": \"Group 1\", \"servers\": [" +
        " { \"id\": 1, \"name\": \"Server 1\", \"ip\": \"127.0.0.1\", \"port\": \"8001\", \"status\": 3, \"recommended\": true } ] } ] }";

    public const string OneRole = "{\"stHead\":{\"dwCmd\":\"CSCMDC105\"},\"stBody\":{\"stCSPlayerRoleListRes\":{\"astRoleList\":[" +
        "{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"wLevel\":12,\"dwResJobID\":1001}]}}}";

    public const string LoginReply = "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1}}}";

    public static string Replies;

    public static void Start(string tdirJson)
    {
        foreach (Type type in typeof(Boot).Assembly.GetTypes())
        {
            // Only types whose direct base type is a constructed Singleton<> match.
            // DestroyInstance is called on that base as a static method with no arguments.
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                type.BaseType.GetMethod("DestroyInstance").Invoke(null, null);
            }
        }
        Engine.Reset();
        GameServer.Server.Reset();
        // A new GUID folder on every Start, so files and replies from one test never reach the
        // next.
        Replies = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Replies);
        Application.persistentDataPath = Path.Combine(Replies, "persistent");
        GameServer.Server.RepliesFolder = Replies;
        TDir.TdirService.folder = Replies;
        Apollo.ApolloUpdate.folder = Replies;
        WWW.webRoot = Path.Combine(Replies, "web");
        // With null, no tdir file is written.
        if (tdirJson != null)
        {
            File.WriteAllText(Path.Combine(Replies, TDir.TdirService.FileName), tdirJson);
        }
        // The terms text is placed under webRoot so the launch notice can show Terms.
        string terms = Path.Combine(WWW.webRoot, "cdn.game.example", "images");
        Directory.CreateDirectory(terms);
        File.WriteAllText(Path.Combine(terms, "Provision.txt"), Terms);
        Engine.LoadScene("Boot", false);
        Settle();
    }

    /// <summary>Taps to start and accepts the terms, as a player does the first time.</summary>
    public static void SignIn()
    {
        Tap("/LaunchScene/TabToStartPanel/startEvent");
        Tap("/LaunchScene/noticePanel/agreeNotice");
    }

    /// <summary>From the start to the hall with the role Alice on Server 1 (logged in with loginReply).</summary>
    public static void EnterHall(string loginReply = LoginReply)
    {
        Start(OneServer);
        SignIn();
        // Each reply is registered before the tap that sends its request, since Tap settles the
        // server at once.
        GameServer.Server.SetReply("CSCMDC104", OneRole);
        Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", loginReply);
        Tap("/UIRoot/ChooseRoleControl/confirmButton");
        Assert.Equal("HallState", Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName());
    }

    public static void Settle()
    {
        // A reply can start more engine work and more requests, so the loop ends only when the
        // engine is idle and nothing is pending.
        do
        {
            Engine.RunUntilIdle(30f);
        }
        while (GameServer.Server.Pending);
        Assert.Empty(Engine.exceptions);
    }

    public static void Tap(string path)
    {
        Assert.True(UIScreenReader.Tap(path), "cannot tap " + path);
        Settle();
    }

    public static string Screen()
    {
        return string.Join("\n", UIScreenReader.Describe());
    }
}
