// Stand-in for the Unity engine's Animator: nothing is posed or drawn. Switching it on plays its
// controller's clip from the start. The controller (m_Controller: the path of a text asset under
// Resources/; none: nothing plays) holds the clip's length and its events, as the AGE stand-in's
// action assets do: a line "length S" (seconds; none: the clip ends on the next frame) and lines
// "end Method", each sent to the object's scripts, as an animation event, when the clip has played
// to its end while the Animator stayed on.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string m_Controller;
        private int mPlays;

        /// <summary>Called by the engine when the Animator is switched on in an active object.</summary>
        internal void Play()
        {
            TextAsset asset = string.IsNullOrEmpty(m_Controller) ? null : Resources.Load(m_Controller) as TextAsset;
            if (asset == null)
            {
                return;
            }
            float length = 0f;
            System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();
            foreach (string raw in asset.text.Split('\n'))
            {
                string[] words = raw.Trim().Split(' ');
                if (words.Length == 2 && words[0] == "length")
                {
                    length = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (words.Length == 2 && words[0] == "end")
                {
                    events.Add(words[1]);
                }
            }
            int play = ++mPlays;
            Engine.Delay(length, delegate
            {
                // A later play, or switching off, ends this one without its events.
                if (play != mPlays || !this || !isActiveAndEnabled)
                {
                    return;
                }
                foreach (string method in events)
                {
                    gameObject.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
                }
            });
        }
    }
}
