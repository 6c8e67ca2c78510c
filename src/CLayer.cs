/*
 * Groups text meshes, sprites and plain renderers so they can be faded, shown, hidden and shaken
 * together. SetAlpha changes only the alpha of each element's colour, and the FadeIn and FadeOut
 * coroutines drive it frame by frame between 0 and 1. SetVisible switches everything on before a
 * fade in and off after a fade out. Shaking comes from optional CLineShake and CPlaneShake
 * components on each element: ResetShake moves elements back to their recorded start positions,
 * and StartShake sets them going again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CLayer : MonoBehaviour
{
	public tk2dTextMesh[] m_Texts;
	public tk2dSprite[] m_Sprites;
	public Renderer[] m_Renderers;
	public GameObject m_DisableObject = null;

	public void SetAlpha(float alpha)
	{
		foreach (tk2dTextMesh text in m_Texts)
		{
			Color color = text.color;
			color.a = alpha;
			text.color = color;
			// Text meshes need Commit after the colour change before the new alpha appears.
			text.Commit();
		}

		foreach (tk2dSprite sprite in m_Sprites)
		{
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}

		foreach (Renderer rend in m_Renderers)
		{
			Color color = rend.material.color;
			color.a = alpha;
			rend.material.color = color;
		}
	}

	public IEnumerator FadeIn(float fadeTime, bool restartShake)
	{
		if (restartShake)
		{
			ResetShake();
		}

		SetVisible(true);

		float phase = 0.0f;
		while (phase < 1.0f)
		{
			// Phase grows by deltaTime / fadeTime each frame and is clamped, so the last step
			// lands exactly on 1. A fadeTime of 0 gives infinity, which clamps to 1 and finishes
			// in one frame.
			phase = Mathf.Clamp01(phase + Time.deltaTime / fadeTime);
			SetAlpha(phase);
			yield return 0;
		}

		// Shaking restarts only after the fade has reached full alpha.
		if (restartShake)
		{
			StartShake();
		}
	}

	public IEnumerator FadeOut(float fadeTime)
	{
		float phase = 0.0f;
		while (phase < 1.0f)
		{
			phase = Mathf.Clamp01(phase + Time.deltaTime / fadeTime);
			SetAlpha(1.0f - phase);
			yield return 0;
		}

		// Hidden only once alpha has reached 0.
		SetVisible(false);
	}

	public void SetVisible(bool visible)
	{
		if (m_DisableObject != null) {
			m_DisableObject.SetActiveRecursively (visible);
		}

		foreach (tk2dTextMesh text in m_Texts)
		{
			text.renderer.enabled = visible;
		}

		foreach (tk2dSprite sprite in m_Sprites)
		{
			sprite.renderer.enabled = visible;

			// Sprite animations run only while the layer is visible.
			CSpriteAnim anim = sprite.GetComponent<CSpriteAnim>();
			if (anim != null)
			{
				if (visible)
				{
					anim.StartAnim(false);
				}
				else
				{
					anim.StopAnim();
				}
			}
		}

		foreach (Renderer rend in m_Renderers)
		{
			rend.enabled = visible;
		}
	}

	public void ResetShake()
	{
		foreach (tk2dTextMesh text in m_Texts)
		{
			CLineShake lineShake = text.GetComponent<CLineShake>();
			if (lineShake != null)
				text.transform.position = lineShake.GetInitialPosition();

			// When an element has both shake components, the plane shake's position is applied
			// last and wins.
			CPlaneShake planeShake = text.GetComponent<CPlaneShake>();
			if (planeShake != null)
				text.transform.position = planeShake.GetInitialPosition();
		}

		foreach (tk2dSprite sprite in m_Sprites)
		{
			CLineShake lineShake = sprite.GetComponent<CLineShake>();
			if (lineShake != null)
				sprite.transform.position = lineShake.GetInitialPosition();
			
			CPlaneShake planeShake = sprite.GetComponent<CPlaneShake>();
			if (planeShake != null)
				sprite.transform.position = planeShake.GetInitialPosition();
		}

		foreach (Renderer rend in m_Renderers)
		{
			CLineShake lineShake = rend.GetComponent<CLineShake>();
			if (lineShake != null)
				rend.transform.position = lineShake.GetInitialPosition();
			
			CPlaneShake planeShake = rend.GetComponent<CPlaneShake>();
			if (planeShake != null)
				rend.transform.position = planeShake.GetInitialPosition();
		}
	}

	public void StartShake()
	{
		foreach (tk2dTextMesh text in m_Texts)
		{
			CLineShake lineShake = text.GetComponent<CLineShake>();
			if (lineShake != null)
				lineShake.StartShaking();
			
			CPlaneShake planeShake = text.GetComponent<CPlaneShake>();
			if (planeShake != null)
				planeShake.StartShaking();
		}
		
		foreach (tk2dSprite sprite in m_Sprites)
		{
			CLineShake lineShake = sprite.GetComponent<CLineShake>();
			if (lineShake != null)
				lineShake.StartShaking();
			
			CPlaneShake planeShake = sprite.GetComponent<CPlaneShake>();
			if (planeShake != null)
				planeShake.StartShaking();
		}
		
		foreach (Renderer rend in m_Renderers)
		{
			CLineShake lineShake = rend.GetComponent<CLineShake>();
			if (lineShake != null)
				lineShake.StartShaking();
			
			CPlaneShake planeShake = rend.GetComponent<CPlaneShake>();
			if (planeShake != null)
				planeShake.StartShaking();
		}
	}
}
