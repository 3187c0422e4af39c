// Stand-in for Master Audio, the sound library: it keeps which sounds and which playlist clip
// are playing and the two master volumes; no sound is made.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public enum SoundType
	{
		explosion_bomb, explosion_lightning, explosion_dynamite, sfClick, sfGameClick, sfSwipe, sfClickStart, sfWrong, sfPair, sfPairEnchanced
	}

	/// <summary>
	/// How long one sound plays, in seconds.
	/// </summary>
	public const float soundLength = 1f;

	private static readonly List<KeyValuePair<SoundType, float>> started = new List<KeyValuePair<SoundType, float>>();

	public static float MasterVolumeLevel = 1f;

	public static string playlistClip = string.Empty;

	/// <summary>
	/// The sounds started less than soundLength ago and not stopped.
	/// </summary>
	public static List<SoundType> PlayingSounds
	{
		get {
			started.RemoveAll(s => Time.time - s.Value >= soundLength || Time.time < s.Value);
			return started.ConvertAll(s => s.Key);
		}
	}

	public static void PlaySound(SoundType sound)
	{
		started.Add(new KeyValuePair<SoundType, float>(sound, Time.time));
	}

	public static void StopAllOfSound(SoundType sound)
	{
		started.RemoveAll(s => s.Key == sound);
	}

	public static void TriggerPlaylistClip(string clipName)
	{
		playlistClip = clipName;
	}
}

public class PlaylistController : MonoBehaviour
{
	public static float MasterVolume = 1f;
}
