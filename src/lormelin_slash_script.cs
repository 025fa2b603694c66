/*
 * Loads the scene at build index 2 as soon as this object starts.
 */
using UnityEngine;

public class lormelin_slash_script : MonoBehaviour
{
	
	void Start ()
    {
        Application.LoadLevel(2);
	}
}
