using System;
using UnityEngine;

/// <summary>
/// One entry of an AutoPlaySound sequence: the FMOD sound to play, the clip whose length times it,
/// and whether the entry repeats.
/// </summary>
[Serializable]
public class Sound
{
    public SoundEnum m_uniqueID;
    public AudioClip m_clip;
    public bool m_loop;
}
