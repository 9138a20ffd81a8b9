// Stand-in for the MSDK share service: it records each share the game sends to a platform scene
// instead of posting it. Sharing needs a signed-in platform account, not the device's guest one.
using System.Collections.Generic;

public static class WgShareMgr
{
    /// <summary>Where a share goes: to a friend, or to the player's timeline.</summary>
    public enum ShareScene
    {
        Friend,
        Timeline
    }

    /// <summary>One share the game sent.</summary>
    public class SentShare
    {
        public string logic;
        public ShareScene scene;
        public string title;
        public string desc;
        public string imgPath;
        public string tag;
        public string act;
        public string ext;
    }

    /// <summary>Every share sent since the start, in order.</summary>
    public static readonly List<SentShare> Sent = new List<SentShare>();

    /// <summary>Whether the signed-in account can share (a platform account, not a guest).</summary>
    public static bool CanShare()
    {
        string openId = WgPlatform.OpenId;
        return !string.IsNullOrEmpty(openId) && !openId.StartsWith("guest-");
    }

    /// <summary>Sends a share; false (nothing sent) when the account cannot share.</summary>
    public static bool Share(string logic, ShareScene scene, string title, string desc, string imgPath, string tag, string act, string ext)
    {
        if (!CanShare())
        {
            return false;
        }
        SentShare share = new SentShare();
        share.logic = logic;
        share.scene = scene;
        share.title = title;
        share.desc = desc;
        share.imgPath = imgPath;
        share.tag = tag;
        share.act = act;
        share.ext = ext;
        Sent.Add(share);
        return true;
    }
}
