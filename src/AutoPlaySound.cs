/*
 * Plays a list of sound entries through the FMOD sound manager one after another. Playback is
 * fire-and-forget, so each entry is timed by its clip length. Start plays the current index, and
 * Update counts elapsed time. When a clip ends, Update replays a looping entry or moves to the
 * next one, and running past the end stops the sequence.
 */
using UnityEngine;

public class AutoPlaySound : MonoBehaviour
{
	public bool playOnAwake = true;
	public Sound[] AudioClips = new Sound[0];
	[HideInInspector]
	public int m_Index = 0;
	private float m_CurrentAudioTime = 0;
	private bool m_Playing = false;
	// Use this for initialization
	void Start ()
	{
		if (AudioClips.Length == 0)
		{
			return;
		}
		
		if (playOnAwake)
		{
			Play(m_Index);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_Playing)
		{
			return;
		}
		
		if (m_Index < AudioClips.Length)
		{
			if (AudioClips[m_Index].m_clip != null)
			{
				if (m_CurrentAudioTime >= AudioClips[m_Index].m_clip.length)
				{
					if (AudioClips[m_Index].m_loop)
					{
						// Looping replays the same index and resets the timer, so a looping entry
						// holds the sequence there indefinitely.
						Play(m_Index);
					}
					else
					{
						m_Index++;
						Play(m_Index);
					}
				}
				else
				{
					m_CurrentAudioTime += Time.deltaTime;
				}
			}
		}
	}
	
	private void Play(int index)
	{
		if (index < AudioClips.Length)
		{
			Assets.Scripts.Common.Singleton<FMODSoundManager>.GetInstance().PlayOneShotSound(AudioClips[index].m_uniqueID);
			m_CurrentAudioTime = 0;
			m_Playing = true;
		}
		else
		{
			m_Playing = false;
		}
	}
	
	public void Reset()
	{
		m_Index = 0;
		m_Playing = false;
	}
	
	public void Play()
	{
		Play(0);
	}
}
