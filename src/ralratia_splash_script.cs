/*
 * Waits 1.5 seconds, then loads scene index 1 asynchronously.
 */
using UnityEngine;
using System.Collections;

public class ralratia_splash_script : MonoBehaviour
{
	private IEnumerator Start ()
	{
		yield return new WaitForSeconds (1.5f);

		yield return Application.LoadLevelAsync (1);
	}
}
