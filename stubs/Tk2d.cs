// Stand-in for 2D Toolkit's sprites, sprite animator and sprite collection: the sprite and clip
// names are kept; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dSprite : tk2dBaseSprite
{
	public string spriteName = string.Empty;

	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}
}

/// <summary>
/// Plays a clip from Play until Stop or StopAndResetFrame.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clipName = string.Empty;
	private bool playing;

	public bool Playing { get { return playing; } }

	public void Play(string name)
	{
		clipName = name;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	public void StopAndResetFrame()
	{
		playing = false;
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
