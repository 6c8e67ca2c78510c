/*
 * Unity component that only stores a level pack name, editable per object in the inspector.
 */
using UnityEngine;

public class CMenuItem : MonoBehaviour {

    public string		m_LevelPackName;

}
