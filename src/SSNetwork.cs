/*
 * Sends each request to GameServer.Server as its command name and a JSON form of the package, and
 * tracks requests that have a callback by the id the server returns. Packages coming back are
 * taken on each send, each resend and each Update, and queued with the frame they arrived in. One
 * delivery coroutine at a time hands them out on a later frame, after ReadPackage turns the JSON
 * back into a CSPKG. ReadPackage also resolves command names and byte-encoded packages. Update
 * also runs CheckTimeouts, which resends a tracked request once or fails it. The pending list, the
 * arrival queue and the mDelivering flag are the state all these steps share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// The connection to the game server. A request goes to the server at once; its answer, and the
/// packages the server pushes, are handed out from Update on a later frame: an answer to the
/// callback of the request it answers, anything else to the handlers registered for its command.
/// A request that gets no answer within REQUEST_TIMEOUT_SECONDS ends with CSMsgResult.Timeout.
/// </summary>
public class SSNetwork : MonoSingleton<SSNetwork>
{
    /// <summary>
    /// Compared against Time.realtimeSinceStartup, so the game's time scale does not stretch it;
    /// with one resend a request can wait up to twice this, 20 s, before it fails.
    /// </summary>
    public const float REQUEST_TIMEOUT_SECONDS = 10f;

    /// <summary>The server chosen at login.</summary>
    public static string ConnectedIP;
    public static string ConnectedPort;

    /// <summary>
    /// A request still waiting for its answer; cmdName and json are kept so that a timeout can send
    /// the same package again, which replaces requestId with the resend's id.
    /// </summary>
    private class PendingRequest
    {
        public int requestId;
        public string cmdName;
        public string json;
        public CSMsgDelegate callback;
        public CSMsgDelegate lostCallback;
        public bool resendOnTimeout;
        public float sentAt;
    }

    /// <summary>
    /// A package taken from the server but not yet handed out; answersRequest is matched against
    /// PendingRequest.requestId, and frame is the Time.frameCount at which it was taken.
    /// </summary>
    private class ArrivedPackage
    {
        public int answersRequest;
        public string json;
        public int frame;
    }

    private List<PendingRequest> mPendingRequests = new List<PendingRequest>();
    private List<ArrivedPackage> mArrivedPackages = new List<ArrivedPackage>();
    /// <summary>
    /// True while a DeliverOnNextFrame coroutine is waiting for its frame, so only one such
    /// coroutine waits however many packages come in.
    /// </summary>
    private bool mDelivering;
    /// <summary>
    /// Several handlers for one command are held as one combined delegate.
    /// </summary>
    private Dictionary<uint, CSMsgDelegate> mNotifications = new Dictionary<uint, CSMsgDelegate>();

    /// <summary>
    /// One instance shared by sending and reading, so both use the same field, enum and byte-string
    /// rules.
    /// </summary>
    private static JsonSerializerOptions s_JsonOptions = CreateJsonOptions();

    /// <summary>
    /// With no callback nothing is tracked, so an answer to this request goes to the handlers
    /// registered for its command.
    /// </summary>
    public void SendCSMsg(ref CSPKG msg)
    {
        SendCSMsg(ref msg, null, false, null);
    }

    public void SendCSMsg(ref CSPKG msg, CSMsgDelegate callback)
    {
        SendCSMsg(ref msg, callback, false, null);
    }

    public void SendCSMsg(ref CSPKG msg, CSMsgDelegate callback, bool resendOnTimeout)
    {
        SendCSMsg(ref msg, callback, resendOnTimeout, null);
    }

    /// <summary>
    /// Sends a request. The callback gets the server's answer; if none comes in time, the request
    /// is sent once more when resendOnTimeout is set, and otherwise (or when the second try is not
    /// answered either) the callback and then lostCallback get CSMsgResult.Timeout and no package.
    /// </summary>
    public void SendCSMsg(ref CSPKG msg, CSMsgDelegate callback, bool resendOnTimeout, CSMsgDelegate lostCallback)
    {
        // Without a head there is no command to send under; the package is dropped and no callback
        // is called.
        if (msg == null || msg.stHead == null)
        {
            ssLogger.LogError("SSNetwork: no package to send");
            return;
        }
        // The enum name is what the server is asked with; a number that CSCMDID does not name
        // turns into its digits.
        string cmdName = ((CSCMDID)msg.stHead.dwCmd).ToString();
        string json = JsonSerializer.Serialize(msg, s_JsonOptions);
        int requestId = GameServer.Server.Request(cmdName, json);
        // A request with only a lostCallback is tracked for its timeout, but its answer, having no
        // callback, goes to Notify.
        if (callback != null || lostCallback != null)
        {
            PendingRequest pending = new PendingRequest();
            pending.requestId = requestId;
            pending.cmdName = cmdName;
            pending.json = json;
            pending.callback = callback;
            pending.lostCallback = lostCallback;
            pending.resendOnTimeout = resendOnTimeout;
            pending.sentAt = Time.realtimeSinceStartup;
            mPendingRequests.Add(pending);
        }
        // An answer that is ready at once is only queued here with this frame's stamp, so a
        // callback never runs inside SendCSMsg.
        TakeServerPackages();
    }

    public void RegisterServerNotification(CSCMDID cmd, CSMsgDelegate handler)
    {
        CSMsgDelegate handlers;
        mNotifications.TryGetValue((uint)cmd, out handlers);
        // Adding to a null delegate gives the handler alone; registering the same handler twice
        // makes it run twice per package.
        mNotifications[(uint)cmd] = handlers + handler;
    }

    public void UnRegisterServerNotification(CSCMDID cmd, CSMsgDelegate handler)
    {
        CSMsgDelegate handlers;
        if (!mNotifications.TryGetValue((uint)cmd, out handlers))
        {
            return;
        }
        // Removes one registration of the handler; when none remain the entry is dropped, and
        // Notify logs the command as unclaimed again.
        handlers -= handler;
        if (handlers == null)
        {
            mNotifications.Remove((uint)cmd);
        }
        else
        {
            mNotifications[(uint)cmd] = handlers;
        }
    }

    /// <summary>
    /// Taking packages only queues them, and a request counts as answered only when its answer is
    /// handed out. CheckTimeouts can therefore still time out a request whose answer sits in the
    /// queue.
    /// </summary>
    private void Update()
    {
        TakeServerPackages();
        CheckTimeouts();
    }

    // Packages are stamped with the frame they came in, and handed out on a later frame.
    private void TakeServerPackages()
    {
        int answersRequest;
        string json;
        // Drains everything the server has ready in this call.
        while (GameServer.Server.Receive(out answersRequest, out json))
        {
            ArrivedPackage arrived = new ArrivedPackage();
            arrived.answersRequest = answersRequest;
            arrived.json = json;
            arrived.frame = Time.frameCount;
            mArrivedPackages.Add(arrived);
        }
        // Starts a delivery only if none is already waiting.
        if (mArrivedPackages.Count > 0 && !mDelivering)
        {
            mDelivering = true;
            StartCoroutine(DeliverOnNextFrame());
        }
    }

    private IEnumerator DeliverOnNextFrame()
    {
        // Waits one frame, so packages stamped with the frame they were taken in now pass the
        // frame check in DeliverArrivedPackages.
        yield return null;
        // Cleared before delivering, so requests sent from callbacks may start the next round
        // themselves; the check below starts one only if they did not.
        mDelivering = false;
        DeliverArrivedPackages();
        // Packages still queued were taken during this delivery and carry the current frame, so
        // another round hands them out next frame.
        if (mArrivedPackages.Count > 0 && !mDelivering)
        {
            mDelivering = true;
            StartCoroutine(DeliverOnNextFrame());
        }
    }

    /// <summary>
    /// Hands out queued packages in arrival order, stopping at the first one taken during the
    /// current frame.
    /// </summary>
    private void DeliverArrivedPackages()
    {
        // A callback may send requests whose answers arrive now; those wait for the next frame.
        while (mArrivedPackages.Count > 0 && mArrivedPackages[0].frame < Time.frameCount)
        {
            ArrivedPackage arrived = mArrivedPackages[0];
            // Dequeued before it is read, so a package that cannot be read is dropped rather than
            // tried again.
            mArrivedPackages.RemoveAt(0);

            CSPKG msg = ReadPackage(arrived.json);
            if (msg == null)
            {
                // Nothing is called for an unreadable package; if it answered a tracked request,
                // that request later times out.
                continue;
            }
            // Zero means the package carries no server time; otherwise the clock is set before any
            // handler sees the package.
            if (msg.stHead.ullServerTime != 0)
            {
                HeartBeat.Instance.SetServerTime(msg.stHead.ullServerTime);
            }
            // A request that already timed out, or the first try of a resent one, is no longer
            // found here, so a late answer goes to Notify.
            PendingRequest pending = mPendingRequests.Find(p => p.requestId == arrived.answersRequest);
            if (pending != null)
            {
                mPendingRequests.Remove(pending);
            }
            if (pending != null && pending.callback != null)
            {
                pending.callback(CSMsgResult.Success, msg);
            }
            else
            {
                // Reached for pushes, for untracked requests and for tracked ones with only a
                // lostCallback.
                Notify(msg);
            }
        }
    }

    private void Notify(CSPKG msg)
    {
        CSMsgDelegate handlers;
        // Every registered handler runs with Success; with none, the package is logged and
        // dropped.
        if (mNotifications.TryGetValue(msg.stHead.dwCmd, out handlers))
        {
            handlers(CSMsgResult.Success, msg);
        }
        else
        {
            ssLogger.LogWarning("SSNetwork: nobody takes the package " + (CSCMDID)msg.stHead.dwCmd);
        }
    }

    private void CheckTimeouts()
    {
        float now = Time.realtimeSinceStartup;
        // Iterates over a copy because the loop removes entries and callbacks may send new
        // requests; the Contains check skips any that are no longer tracked.
        foreach (PendingRequest pending in mPendingRequests.ToArray())
        {
            // Example: sent at 3.0 s, it is still waiting at 12.9 s and times out at the first
            // check at or after 13.0 s.
            if (now - pending.sentAt < REQUEST_TIMEOUT_SECONDS || !mPendingRequests.Contains(pending))
            {
                continue;
            }
            if (pending.resendOnTimeout)
            {
                ssLogger.LogWarning("SSNetwork: no answer to " + pending.cmdName + ", sending it again");
                // Cleared so the next timeout fails instead of resending again. Example: sent at 0
                // s, resent at 10 s, failed at 20 s.
                pending.resendOnTimeout = false;
                // The new id means an answer to the first try no longer matches and goes to
                // Notify.
                pending.requestId = GameServer.Server.Request(pending.cmdName, pending.json);
                pending.sentAt = now;
                TakeServerPackages();
                continue;
            }
            // Removed before the callbacks run; the callback is called first, then lostCallback,
            // each with Timeout and a null package.
            mPendingRequests.Remove(pending);
            ssLogger.LogError("SSNetwork: no answer to " + pending.cmdName + " in " + REQUEST_TIMEOUT_SECONDS + " s");
            if (pending.callback != null)
            {
                pending.callback(CSMsgResult.Timeout, null);
            }
            if (pending.lostCallback != null)
            {
                pending.lostCallback(CSMsgResult.Timeout, null);
            }
        }
    }

    // The server's JSON may name the command in stHead.dwCmd instead of giving its number.
    private static CSPKG ReadPackage(string json)
    {
        try
        {
            JsonNode root = JsonNode.Parse(json);
            JsonNode cmd = root == null || root["stHead"] == null ? null : root["stHead"]["dwCmd"];
            // A named command is turned into its number; Enum.TryParse also accepts a string of
            // digits.
            if (cmd != null && cmd.GetValueKind() == JsonValueKind.String)
            {
                CSCMDID id;
                if (!Enum.TryParse(cmd.GetValue<string>(), out id))
                {
                    ssLogger.LogError("SSNetwork: the server sent an unknown command " + cmd.GetValue<string>());
                    return null;
                }
                // Written back as a number so that the CSPKG read below and the reader lookup both
                // see a number.
                root["stHead"]["dwCmd"] = (uint)id;
            }
            // A package given as its bytes ("raw", a list of numbers) is read by the reader its
            // command registered (ssProtocolUtility.RegisterCustomUnpackCB).
            JsonNode raw = root == null ? null : root["raw"];
            // Byte packages need a command to pick their reader; without dwCmd or without a
            // registered reader, the package is read as plain JSON.
            if (raw != null && cmd != null)
            {
                ssProtocolUtility.CustomUnpackCB unpack = ssProtocolUtility.GetCustomUnpackCB(root["stHead"]["dwCmd"].GetValue<uint>());
                if (unpack != null)
                {
                    // The byte list goes through ProtocolStringConverter, so raw may also be a
                    // JSON string.
                    return ReadRawPackage(raw.Deserialize<byte[]>(s_JsonOptions), unpack);
                }
            }
            // root is null when the text is the JSON literal null.
            CSPKG msg = root == null ? null : root.Deserialize<CSPKG>(s_JsonOptions);
            if (msg == null || msg.stHead == null)
            {
                ssLogger.LogError("SSNetwork: the server sent a package without a head: " + json);
                return null;
            }
            return msg;
        }
        catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
        {
            // Only these exception types end in a dropped package; any other exception leaves
            // DeliverArrivedPackages.
            ssLogger.LogError("SSNetwork: cannot read the server's package: " + e.Message);
            return null;
        }
    }

    // Reads a package's bytes with its command's reader; a read that fails drops the package.
    private static CSPKG ReadRawPackage(byte[] bytes, ssProtocolUtility.CustomUnpackCB unpack)
    {
        // Null when raw was the JSON literal null.
        if (bytes == null)
        {
            return null;
        }
        tsf4g_tdr_csharp.TdrReadBuf buf = new tsf4g_tdr_csharp.TdrReadBuf(bytes);
        CSPKG msg;
        tsf4g_tdr_csharp.TdrError.ErrorType result = unpack(ref buf, 0, out msg);
        // A reader that reports no error but yields no package also drops it.
        if (result != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR || msg == null)
        {
            ssLogger.LogError("SSNetwork: cannot read the server's package bytes: " + result);
            return null;
        }
        return msg;
    }

    private static JsonSerializerOptions CreateJsonOptions()
    {
        JsonSerializerOptions options = new JsonSerializerOptions();
        // Needed because the protocol classes carry their data in public fields.
        options.IncludeFields = true;
        // Keeps non-ASCII text as it is in the JSON instead of escaping it.
        options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        options.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        // Lets a number field be filled from a quoted number.
        options.NumberHandling = JsonNumberHandling.AllowReadingFromString;
        // Enums are written by name and read from a name or a number.
        options.Converters.Add(new JsonStringEnumConverter());
        options.Converters.Add(new ProtocolStringConverter());
        return options;
    }

    /// <summary>
    /// Protocol strings are zero-terminated UTF-8 byte arrays; in JSON they are plain strings.
    /// Bytes that are no such string are written as a list of numbers, and read back from one.
    /// </summary>
    private class ProtocolStringConverter : JsonConverter<byte[]>
    {
        /// <summary>
        /// The second argument makes invalid UTF-8 throw, which Write catches to fall back to the
        /// number list; the first leaves out a byte order mark.
        /// </summary>
        private static readonly UTF8Encoding s_Utf8 = new UTF8Encoding(false, true);

        public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.String)
            {
                return StringHelper.StringToUTF8Bytes(reader.GetString());
            }
            if (reader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException("a protocol string must be a JSON string or a list of bytes");
            }
            List<byte> bytes = new List<byte>();
            while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
            {
                // GetByte throws FormatException for a value outside 0 to 255 and
                // InvalidOperationException for a non-number; ReadPackage catches both.
                bytes.Add(reader.GetByte());
            }
            return bytes.ToArray();
        }

        public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
        {
            // The text ends at the first zero byte. Example: the bytes 41 42 00 00 give length 2;
            // with no zero byte, length covers the whole array.
            int length = Array.IndexOf(value, (byte)0);
            if (length < 0)
            {
                length = value.Length;
            }
            string text = null;
            // Only when every byte after the terminator is zero; the bytes 41 00 42 are written as
            // the list [65,0,66] so no byte is lost. With no zero byte the search range is empty
            // and returns -1.
            if (Array.FindIndex(value, length, b => b != 0) < 0)
            {
                try
                {
                    text = s_Utf8.GetString(value, 0, length);
                }
                catch (DecoderFallbackException)
                {
                    text = null;
                }
            }
            // Text with a control character, such as a newline, is also written as the number
            // list. An empty array is written as an empty string.
            if (text != null && !HasControlChar(text))
            {
                writer.WriteStringValue(text);
                return;
            }
            writer.WriteStartArray();
            foreach (byte b in value)
            {
                writer.WriteNumberValue(b);
            }
            writer.WriteEndArray();
        }

        private static bool HasControlChar(string text)
        {
            foreach (char c in text)
            {
                if (char.IsControl(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
