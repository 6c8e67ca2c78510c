/*
 * Animates a sandstorm material by writing one rotating vector per layer into six shader
 * properties every frame.
 */
using UnityEngine;

public class CSandstorm : MonoBehaviour
{
	private float Phase0 = 0;
	private float Phase1 = 0;
	private float Phase2 = 0;
	private float Phase3 = 0;
	private float Phase4 = 0;
	private float Phase5 = 0;
	
	private void Start()
	{
	
	}
	
	/// <summary>
	/// Phases are angles in radians. Layers 0 and 1 turn at 1 rad/s in opposite directions; layers
	/// 2 to 5 turn at 2 rad/s in alternating directions with radius 1.7. Their z and w hold fixed
	/// values, the four sign combinations of 0.4 and 0.3.
	/// </summary>
	private void Update()
	{
		Phase0 += Time.deltaTime;
		Phase1 -= Time.deltaTime;
		Phase2 += Time.deltaTime * 2;
		Phase3 -= Time.deltaTime * 2;
		Phase4 += Time.deltaTime * 2;
		Phase5 -= Time.deltaTime * 2;
		renderer.material.SetVector("_Layer0", new Vector4(Mathf.Cos(Phase0), Mathf.Sin(Phase0), 0, 0));
		renderer.material.SetVector("_Layer1", new Vector4(Mathf.Cos(Phase1), Mathf.Sin(Phase1), 0, 0));
		renderer.material.SetVector("_Layer2", new Vector4(Mathf.Cos(Phase2) * 1.7f, Mathf.Sin(Phase2) * 1.7f, -0.4f, 0.3f));
		renderer.material.SetVector("_Layer3", new Vector4(Mathf.Cos(Phase3) * 1.7f, Mathf.Sin(Phase3) * 1.7f, -0.4f, -0.3f));
		renderer.material.SetVector("_Layer4", new Vector4(Mathf.Cos(Phase4) * 1.7f, Mathf.Sin(Phase4) * 1.7f, 0.4f, 0.3f));
		renderer.material.SetVector("_Layer5", new Vector4(Mathf.Cos(Phase5) * 1.7f, Mathf.Sin(Phase5) * 1.7f, 0.4f, -0.3f));
	}
}
