/*
 * Sets one pitch on the audio source of every object in m_Sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSound : MonoBehaviour {
	public	List<GameObject>	m_Sounds;

	public void SetPitch(float val)
	{
		for(int i = 0; i < m_Sounds.Count; ++i)
			m_Sounds[i].audio.pitch = val;
	}
}
