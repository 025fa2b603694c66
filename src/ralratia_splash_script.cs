using UnityEngine;
using System.Collections;

public class ralratia_splash_script : MonoBehaviour
{
	/// <summary>
	/// Waits 1.5 s, then loads build index 1 asynchronously.
	/// </summary>
	private IEnumerator Start ()
	{
		yield return new WaitForSeconds (1.5f);

		AsyncOperation async = Application.LoadLevelAsync (1);
		yield return async;
	}
}
