using UnityEngine;

/// <summary>
/// A rotation tween that adds its turn to the rotation the object already has, instead of setting
/// it. Each frame turns the object by the step of the angles since the last frame, so 0 to 359 on
/// Loop spins it without end, and two of these on one object add up.
/// </summary>
public class TweenRotation_Add : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// angles already added to the object
	private Vector3 m_added;

	protected override void OnUpdate(float factor)
	{
		Vector3 angles = from + (to - from) * factor;
		Vector3 step = angles - m_added;
		m_added = angles;
		transform.localRotation = transform.localRotation * Quaternion.Euler(step.x, step.y, step.z);
	}
}
