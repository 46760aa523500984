/*
 * Turns the object about axis by speed degrees per second, so a speed of 90 gives a quarter turn
 * each second.
 */
using UnityEngine;

public class GameObjectRotator : MonoBehaviour
{
	public float speed = 1.0f;
	public Vector3 axis = Vector3.forward;
	public Space rotationSpace = Space.Self;

	private void Update()
	{
        transform.Rotate(axis, speed * Time.deltaTime, rotationSpace);
	}
}
