// Stand-in for the Apollo update SDK's version check and download. There is no update server
// here: the newest version is the first line of ApolloVersion.txt in the folder the host (the
// start or a test) sets; without that file, or with a version not newer than the one installed,
// there is nothing to update. Each check and each version applied is recorded for tests to read.
using System;
using System.Collections.Generic;
using System.IO;

namespace Apollo
{
    public static class ApolloUpdate
    {
        public const string FileName = "ApolloVersion.txt";

        /// <summary>The folder that holds ApolloVersion.txt.</summary>
        public static string folder;

        /// <summary>Every check: [environment, installed version, app check or resources only].</summary>
        public static readonly List<string[]> Checks = new List<string[]>();

        /// <summary>Every version downloaded and applied, in order.</summary>
        public static readonly List<string> Applied = new List<string>();

        /// <summary>The newest version when it is newer than installedVersion, otherwise null.</summary>
        public static string CheckVersion(string installedVersion, bool checkApp)
        {
            Checks.Add(new string[] { SVersionVar.ApolloEnv.ToString(), installedVersion, checkApp.ToString() });
            if (folder == null)
            {
                return null;
            }
            string file = Path.Combine(folder, FileName);
            if (!File.Exists(file))
            {
                return null;
            }
            string newest = File.ReadAllText(file).Trim().Split('\n')[0].Trim();
            return IsNewer(newest, installedVersion) ? newest : null;
        }

        /// <summary>Downloads and applies the version's files (recorded only).</summary>
        public static void Apply(string version)
        {
            Applied.Add(version);
        }

        private static bool IsNewer(string version, string than)
        {
            Version a;
            Version b;
            if (Version.TryParse(version, out a) && Version.TryParse(than, out b))
            {
                return a > b;
            }
            return version.Length > 0 && version != than;
        }
    }
}
