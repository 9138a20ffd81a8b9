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
    public static string Replies;

    public static void Start(string tdirJson)
    {
        foreach (Type type in typeof(Boot).Assembly.GetTypes())
        {
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                type.BaseType.GetMethod("DestroyInstance").Invoke(null, null);
            }
        }
        Engine.Reset();
        GameServer.Server.Reset();
        Replies = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Replies);
        Application.persistentDataPath = Path.Combine(Replies, "persistent");
        GameServer.Server.RepliesFolder = Replies;
        TDir.TdirService.folder = Replies;
        Apollo.ApolloUpdate.folder = Replies;
        WWW.webRoot = Path.Combine(Replies, "web");
        if (tdirJson != null)
        {
            File.WriteAllText(Path.Combine(Replies, TDir.TdirService.FileName), tdirJson);
        }
        Engine.LoadScene("Boot", false);
        Settle();
    }

    public static void Settle()
    {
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
