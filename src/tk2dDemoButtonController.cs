/*
 * Spins this object about its own up axis each frame, at a speed that the three spin methods set
 * and Update applies.
 */
using UnityEngine;

/// <summary>
/// Class for controlling demo buttons
/// </summary>
[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour
{
	private float spinSpeed = 0.0f;
	
	void Update()
	{
		// Scaling by deltaTime makes spinSpeed degrees per second, so at 4 a full turn takes 90
		// seconds.
		transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);;
	}
	
	void SpinLeft()
	{
		spinSpeed = 4.0f;
	}
	
	void SpinRight()
	{
		spinSpeed = -4.0f;
	}
	
	void StopSpinning()
	{
		spinSpeed = 0.0f;
	}
}
