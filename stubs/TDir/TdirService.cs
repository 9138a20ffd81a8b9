// Stand-in for the TDir server-directory service. There is no directory server here: the service
// answers with the directory that whoever runs the game gives in Tdir.json, in the folder the host
// (the start or a test) sets. Without that file the query fails, as it would offline.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace TDir
{
    public class TdirServer
    {
        public int id;
        public string name;
        public string ip;
        public string port;
        public int status;
        public int flag;
        public bool recommended;
        public int roleCount;
    }

    public class TdirGroup
    {
        public string name;
        public List<TdirServer> servers = new List<TdirServer>();
    }

    public class TdirDirectory
    {
        public List<TdirGroup> groups = new List<TdirGroup>();
        public int lastLoginId;
    }

    public static class TdirService
    {
        public const string FileName = "Tdir.json";

        /// <summary>The folder that holds Tdir.json.</summary>
        public static string folder;

        /// <summary>The directory as the account with this open id sees it, or null.</summary>
        public static TdirDirectory Query(string openId)
        {
            if (folder == null || openId == null)
            {
                return null;
            }
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file))
            {
                return null;
            }
            JsonSerializerOptions options = new JsonSerializerOptions();
            options.IncludeFields = true;
            return JsonSerializer.Deserialize<TdirDirectory>(File.ReadAllText(file), options);
        }
    }
}
