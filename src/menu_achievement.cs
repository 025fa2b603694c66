/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

public class menu_achievement : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
