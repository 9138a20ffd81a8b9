// Stand-in for NGUI's Localization: the game's strings, read from Resources/Localization.txt
// ("key = text" lines; "\n" in a text is a line break, {0} {1} ... take the arguments). A key
// without an entry gives the key itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization
{
    private const string FileName = "Localization.txt";

    private static Localization mInstance;

    private Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    /// <summary>Set when the strings should be read again; the game then calls LoadAgain.</summary>
    public bool reloadFlag;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Localization();
                mInstance.Load();
            }
            return mInstance;
        }
    }

    public string Get(string key)
    {
        if (key == null)
        {
            return null;
        }
        string text;
        if (mDictionary.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public string Get(string key, params object[] args)
    {
        string text = Get(key);
        if (text == null || args == null || args.Length == 0)
        {
            return text;
        }
        try
        {
            return string.Format(text, args);
        }
        catch (FormatException)
        {
            Debug.LogError("Localization: cannot format \"" + text + "\" for key " + key);
            return text;
        }
    }

    /// <summary>Reads the strings file again.</summary>
    public void LoadAgain()
    {
        Load();
    }

    private void Load()
    {
        mDictionary.Clear();
        string path = Path.Combine(UnityEngine.Resources.root, FileName);
        if (!File.Exists(path))
        {
            Debug.LogWarning("Localization: no " + path);
            return;
        }
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.TrimEnd('\r');
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed.StartsWith("#") || trimmed.StartsWith("//"))
            {
                continue;
            }
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                continue;
            }
            string key = line.Substring(0, eq).Trim();
            string text = line.Substring(eq + 1).TrimStart();
            if (key.Length == 0)
            {
                continue;
            }
            mDictionary[key] = text.Replace("\\n", "\n");
        }
    }
}
