/*
 * Every LateUpdate, copies the main camera's world position into this object's local position.
 */
using UnityEngine;

public class SkyboxController : MonoBehaviour
{
	private void LateUpdate()
    {
        transform.localPosition = Camera.main.transform.position;
	}
}
