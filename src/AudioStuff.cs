using UnityEngine;

/// <summary>
/// Audio stuff.
/// </summary>
public class AudioStuff : Singleton<AudioStuff>
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		Debug.Log("Doing audio INIT");

		// Both prefabs become children of this object, so they are destroyed along with it.
		GameObject go = (GameObject) Instantiate(Resources.Load("Audio/PlaylistController", typeof(GameObject)));
		go.transform.parent = transform;

		GameObject go2 = (GameObject) Instantiate(Resources.Load("Audio/MasterAudio", typeof(GameObject)));
		go2.transform.parent = transform;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// Plaies the refresh sound.
	/// </summary>
	/// <param name="sType">S type.</param>
	private static void PlayRefreshSound(MasterAudio.SoundType sType)
	{
		// Stopping every playing copy first means quick repeated calls restart the sound instead
		// of stacking copies.
		MasterAudio.StopAllOfSound(sType);
		MasterAudio.PlaySound(sType);
	}

	/// <summary>
	/// Plaies the sound explosion_1.
	/// </summary>
	public static void PlaySoundExplosion_1() {
		// The numbered explosion helpers map to the bomb, lightning and dynamite sounds in that
		// order.
		PlayRefreshSound(MasterAudio.SoundType.explosion_bomb);
	}

	/// <summary>
	/// Plaies the sound explosion_2.
	/// </summary>
	public static void PlaySoundExplosion_2() {
		PlayRefreshSound(MasterAudio.SoundType.explosion_lightning);
	}

	/// <summary>
	/// Plaies the sound explosion_3.
	/// </summary>
	public static void PlaySoundExplosion_3() {
		PlayRefreshSound(MasterAudio.SoundType.explosion_dynamite);
	}
	
	/// <summary>
	/// Plaies the sound button click.
	/// </summary>
	public static void PlaySoundButtonClick() {
		PlayRefreshSound(MasterAudio.SoundType.sfClick);
	}

	/// <summary>
	/// Plaies the sound game button click.
	/// </summary>
	public static void PlaySoundButtonClickGame() {
		PlayRefreshSound(MasterAudio.SoundType.sfGameClick);
	}

	/// <summary>
	/// Plaies the sound swipe.
	/// </summary>
	public static void PlaySoundSwipe() {
		PlayRefreshSound(MasterAudio.SoundType.sfSwipe);
	}

	/// <summary>
	/// Plaies the sound start game.
	/// </summary>
	public static void PlaySoundStartGame() {
		PlayRefreshSound(MasterAudio.SoundType.sfClickStart);
	}

	/// <summary>
	/// Plaies the sound wrong move.
	/// </summary>
	public static void PlaySoundWrongMove() {
		PlayRefreshSound(MasterAudio.SoundType.sfWrong);
	}

	/// <summary>
	/// Plaies the sound element click.
	/// </summary>
	public static void PlaySoundElementClick() {
		PlayRefreshSound(MasterAudio.SoundType.sfPair);
	}

	/// <summary>
	/// Plaies the sound element click enhanced.
	/// </summary>
	public static void PlaySoundElementClickEnhanced() {
		PlayRefreshSound(MasterAudio.SoundType.sfPairEnchanced);
	}
	
	/// <summary>
	/// Changes the music for game.
	/// </summary>
	public static void ChangeMusicForGame() 
	{
		Debug.Log("ChangeMusicLeavingMenu");
		// The clip name must match a clip in the active playlist.
		MasterAudio.TriggerPlaylistClip("flow_game");
	}

	/// <summary>
	/// Changes the music for menu.
	/// </summary>
	public static void ChangeMusicForMenu() 
	{
		Debug.Log("ChangeMusicLeavingGame");
		// The clip name must match a clip in the active playlist.
		MasterAudio.TriggerPlaylistClip("flow_menu");
	}
}
