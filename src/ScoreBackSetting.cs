/*
 * Places the object left of centre, at 45% of the camera's half-width, once at start.
 */
using UnityEngine;

public class ScoreBackSetting : MonoBehaviour
{
	private void Start()
	{
		// For example, aspect 1.5 and size 5 give x = 1.5 × 5 × -0.45 = -3.375.
		var x = Camera.main.aspect*Camera.main.orthographicSize*-0.45f;
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	private void Update()
	{
	}
}
