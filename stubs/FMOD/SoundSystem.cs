// Stand-in for the FMOD sound engine: plays nothing. It keeps the banks loaded, the events that
// are playing, and a record of every call, so that a test can read what the game asked for.
using System.Collections.Generic;

namespace FMOD
{
    public class EventInstance
    {
        public readonly string path;
        public bool playing;
        public int parameter;

        internal EventInstance(string path)
        {
            this.path = path;
        }
    }

    public static class SoundSystem
    {
        private static bool s_Initialized;
        private static readonly List<string> s_Banks = new List<string>();
        private static readonly List<EventInstance> s_Playing = new List<EventInstance>();
        private static readonly List<string> s_Calls = new List<string>();

        /// <summary>Every call made, in order, as "Call argument".</summary>
        public static List<string> Calls
        {
            get { return s_Calls; }
        }

        /// <summary>The events started and not yet stopped.</summary>
        public static List<EventInstance> Playing
        {
            get { return s_Playing; }
        }

        public static void Initialize()
        {
            s_Calls.Add("Initialize");
            s_Initialized = true;
        }

        public static void LoadBank(string bankName)
        {
            s_Calls.Add("LoadBank " + bankName);
            if (!s_Banks.Contains(bankName))
            {
                s_Banks.Add(bankName);
            }
        }

        /// <summary>Starts an event that stops by itself; nothing is kept of it but the call.</summary>
        public static void PlayOneShot(string eventPath)
        {
            s_Calls.Add("PlayOneShot " + eventPath);
        }

        /// <summary>Starts an event that plays until stopped; parameter selects its track.</summary>
        public static EventInstance Start(string eventPath, int parameter)
        {
            s_Calls.Add("Start " + eventPath + " " + parameter);
            EventInstance instance = new EventInstance(eventPath);
            instance.parameter = parameter;
            instance.playing = true;
            s_Playing.Add(instance);
            return instance;
        }

        public static void Stop(EventInstance instance)
        {
            if (instance == null)
            {
                return;
            }
            s_Calls.Add("Stop " + instance.path);
            instance.playing = false;
            s_Playing.Remove(instance);
        }
    }
}
