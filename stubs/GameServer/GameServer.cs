// Stand-in for the game server. The game reaches it only through its network layer (SSNetwork),
// which hands it each request package as JSON text. The stand-in answers a request with the reply
// that whoever runs the game has given for the request's command, and makes up nothing itself:
//  - a reply given in code (Server.SetReply), else
//  - the file "<CMDID name>.json" in the replies folder (Server.RepliesFolder).
// The reply is the whole package as JSON ({"stHead": {"dwCmd": ...}, "stBody": {...}}), or a JSON
// array whose first element is the reply (null for none) and whose other elements are packages the
// server pushes right after answering. A request without a reply gets none.
// Every request is recorded (Server.Requests), so tests can read what the game sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GameServer
{
    /// <summary>A request the server got: its command name and the request package as JSON.</summary>
    public class ReceivedRequest
    {
        public int Id;
        public string Command;
        public string Json;
    }

    public static class Server
    {
        private class Outgoing
        {
            public int answersRequest;
            public string json;
        }

        private static string s_RepliesFolder;
        private static Dictionary<string, string> s_Replies = new Dictionary<string, string>();
        private static List<ReceivedRequest> s_Requests = new List<ReceivedRequest>();
        private static Queue<Outgoing> s_Outgoing = new Queue<Outgoing>();
        private static int s_LastRequestId;

        /// <summary>The folder holding "&lt;CMDID name&gt;.json" reply files; null for none.</summary>
        public static string RepliesFolder
        {
            get { return s_RepliesFolder; }
            set { s_RepliesFolder = value; }
        }

        /// <summary>True while packages wait for the game to take them.</summary>
        public static bool Pending
        {
            get { return s_Outgoing.Count > 0; }
        }

        /// <summary>Every request got since the last Reset, oldest first.</summary>
        public static IList<ReceivedRequest> Requests
        {
            get { return s_Requests.AsReadOnly(); }
        }

        /// <summary>
        /// Answers every later request of the command with this JSON (same format as a reply
        /// file); it takes the place of the file. A null json takes the reply away again.
        /// </summary>
        public static void SetReply(string cmdName, string json)
        {
            if (json == null)
            {
                s_Replies.Remove(cmdName);
            }
            else
            {
                s_Replies[cmdName] = json;
            }
        }

        /// <summary>Sends a package to the game that answers no request (a notification).</summary>
        public static void Push(string json)
        {
            s_Outgoing.Enqueue(new Outgoing { answersRequest = 0, json = json });
        }

        /// <summary>The requests got for one command, oldest first.</summary>
        public static List<ReceivedRequest> RequestsOf(string cmdName)
        {
            return s_Requests.FindAll(r => r.Command == cmdName);
        }

        /// <summary>Forgets the replies folder, the replies given in code, the requests and the unsent packages.</summary>
        public static void Reset()
        {
            s_RepliesFolder = null;
            s_Replies.Clear();
            s_Requests.Clear();
            s_Outgoing.Clear();
        }

        /// <summary>
        /// Takes a request (called by the game's network layer). Returns the id that the reply
        /// will carry; the reply and the packages pushed after it are then waiting in Receive.
        /// </summary>
        public static int Request(string cmdName, string requestJson)
        {
            s_LastRequestId++;
            int id = s_LastRequestId;
            s_Requests.Add(new ReceivedRequest { Id = id, Command = cmdName, Json = requestJson });

            string replyText = FindReply(cmdName);
            if (replyText == null)
            {
                return id;
            }
            if (replyText.TrimStart().StartsWith("["))
            {
                QueueArray(cmdName, id, replyText);
            }
            else
            {
                s_Outgoing.Enqueue(new Outgoing { answersRequest = id, json = replyText });
            }
            return id;
        }

        /// <summary>
        /// Takes the next package the server sends (called by the game's network layer):
        /// answersRequest is the id of the request it answers, 0 for a pushed package.
        /// </summary>
        public static bool Receive(out int answersRequest, out string json)
        {
            if (s_Outgoing.Count == 0)
            {
                answersRequest = 0;
                json = null;
                return false;
            }
            Outgoing next = s_Outgoing.Dequeue();
            answersRequest = next.answersRequest;
            json = next.json;
            return true;
        }

        private static string FindReply(string cmdName)
        {
            string text;
            if (s_Replies.TryGetValue(cmdName, out text))
            {
                return text;
            }
            if (string.IsNullOrEmpty(s_RepliesFolder))
            {
                return null;
            }
            string path = Path.Combine(s_RepliesFolder, cmdName + ".json");
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllText(path);
        }

        private static void QueueArray(string cmdName, int id, string replyText)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(replyText))
                {
                    bool first = true;
                    foreach (JsonElement element in doc.RootElement.EnumerateArray())
                    {
                        if (element.ValueKind != JsonValueKind.Null)
                        {
                            s_Outgoing.Enqueue(new Outgoing { answersRequest = first ? id : 0, json = element.GetRawText() });
                        }
                        first = false;
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("GameServer: the reply for " + cmdName + " is not valid JSON: " + e.Message);
            }
        }
    }
}
