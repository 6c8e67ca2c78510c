using UnityEngine;

/// <summary>
/// Implements frame independent animation for UI components
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	/// <summary>
	/// Drives the animation with tk2dUITime instead of scaled time, so UI sprites keep animating
	/// while Time.timeScale is 0.
	/// </summary>
	public override void LateUpdate ()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
