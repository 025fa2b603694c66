/*
 * Empty component with no fields or methods.
 */
using UnityEngine;

public class draw_gizmos : MonoBehaviour
{

}
