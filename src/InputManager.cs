/*
 * Defines the callbacks an input receiver implements for press, drag and release, with
 * single-touch overloads and overloads indexed by touch, plus a rotation direction.
 */
using UnityEngine;

internal enum ERotateDirection
{
	NONE,
	LEFT,
	RIGHT
}

public interface IInput
{
	// single touch
	void OnTouchDown(Vector3 pos);
	void OnTouchMove(Vector3 pos);
	void OnTouchUp(Vector3 pos);

	// multi-touch
	void OnTouchDown(Vector3 pos,int index);
	void OnTouchMove(Vector3 pos,int index);
	void OnTouchUp(Vector3 pos,int index);
}
