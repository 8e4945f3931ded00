/*
 * Plays sounds on two AudioSources, loading each clip by resource path. instance is set in Awake,
 * so calls through it need that Awake first.
 */
using UnityEngine;

public class SoundMgr : MonoBehaviour
{
	public static SoundMgr instance;
	public AudioSource bgm;
	public AudioSource eft;

	void Awake ()
	{
		instance = this;
	}

	public void playEft (string path)
	{
		// PlayOneShot layers the clip over whatever eft is already playing, unlike playSingleEft.
		eft.PlayOneShot (Resources.Load<AudioClip> (path));
	}

	/// <summary>
	/// 停掉其他音效再播
	/// </summary>
	public void playSingleEft (string path)
	{
		eft.Stop ();
		eft.clip = Resources.Load<AudioClip> (path);
		eft.Play ();
	}

	public void playBgm (string path, bool loop)
	{
		bgm.clip = Resources.Load<AudioClip> (path);
		bgm.loop = loop;
		bgm.Play ();
	}

	public void SetBgmVolume (float volume)
	{
		bgm.volume = volume;
	}
}
