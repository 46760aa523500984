using UnityEngine;

/// <summary>
/// Spins about world up by rotationSpeed times deltaTime each frame.
/// </summary>
public class ObjectRotator : MonoBehaviour
{
	public float rotationSpeed;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		this.gameObject.transform.RotateAround(Vector3.up, Time.deltaTime*this.rotationSpeed);
	}
}
