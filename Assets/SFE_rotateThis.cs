/*
 * Spins the object every frame by per-axis speeds in degrees per second, with X defaulting to 90.
 */
using UnityEngine;

[System.Serializable]
public class SFE_rotateThis : MonoBehaviour
{
	public float rotationSpeedX;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	private Vector3 rotationVector;
	
	public SFE_rotateThis()
	{
		rotationSpeedX = 90;
		rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
	}
	
	public virtual void Update()
	{
		// Scaling by deltaTime keeps the turn rate independent of frame rate.
		transform.Rotate(new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ) * Time.deltaTime);
	}
}
