// Stand-in for the EZ GUI plugin: sprites (a common sprite base, PackedSprite) and SpriteText, written
// for this project from the game's calls. They draw nothing; they keep what the game sets (state,
// colour, camera, text, font) so the host and tests can read it, and time sprite animations.
using System;
using UnityEngine;

/// <summary>One animation of a sprite: the host sets its frame count and frame rate.</summary>
[Serializable]
public class SpriteAnimation
{
	public string name = "";
	public float framerate = 15f;
	public int frameCount = 1;

	public int GetFrameCount() { return frameCount; }
}

/// <summary>
/// What every sprite and sprite control has: size, colour, render camera, hidden flag, the state
/// index shown and timed animations. A state is an index into the sprite's frames; an animation
/// runs frameCount / framerate seconds of game time.
/// </summary>
public abstract class SpriteBase : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Color color = Color.white;
	public Camera renderCamera;
	public SpriteAnimation[] animations = new SpriteAnimation[0];

	bool hidden;
	int state;
	int playingAnim = -1;
	float animLeft;

	public Color Color { get { return color; } set { color = value; } }
	public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }

	/// <summary>The state index last set (SetState, or PlayAnim which shows that animation).</summary>
	public int CurrentState { get { return state; } }
	/// <summary>The animation playing, or -1.</summary>
	public int PlayingAnimation { get { return playingAnim; } }

	public virtual void Hide(bool hide) { hidden = hide; }
	public bool IsHidden() { return hidden; }

	/// <summary>Shows state <paramref name="index"/>; a running animation stops.</summary>
	public void SetState(int index)
	{
		state = index;
		playingAnim = -1;
	}

	/// <summary>Starts animation <paramref name="index"/>: IsAnimating until its frames have played.</summary>
	public void PlayAnim(int index)
	{
		SpriteAnimation anim = animations[index];
		state = index;
		animLeft = anim.framerate > 0 ? anim.GetFrameCount() / anim.framerate : 0f;
		playingAnim = animLeft > 0 ? index : -1;
	}

	public bool IsAnimating() { return playingAnim >= 0; }

	protected virtual void Update()
	{
		if (playingAnim < 0) return;
		animLeft -= Time.deltaTime;
		if (animLeft <= 1e-5f) playingAnim = -1;	// float steps: 5 x 0.1 s ends a 0.5 s animation
	}
}

public class PackedSprite : SpriteBase
{
}

/// <summary>A text label: keeps its text, font definition and font material.</summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public TextAsset font;
	public Material fontMaterial;

	public string Text { get { return text; } set { text = value; } }

	public void SetFont(TextAsset fontDefinition, Material material)
	{
		font = fontDefinition;
		fontMaterial = material;
	}
}
