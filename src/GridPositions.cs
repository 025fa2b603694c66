using UnityEngine;

/// <summary>
/// Centre of each board cell, by column i and row j, filled by BoardControl.Set_GridPositions and
/// read when a level is built. The table grows to the largest cell set.
/// </summary>
public static class GridPositions
{
	private static Vector3[,] m_positions = new Vector3[0, 0];

	public static void SetPosition(int i, int j, float x, float y)
	{
		if (i >= m_positions.GetLength(0) || j >= m_positions.GetLength(1)) {
			Vector3[,] grown = new Vector3[Mathf.Max(i + 1, m_positions.GetLength(0)), Mathf.Max(j + 1, m_positions.GetLength(1))];
			for (int a = 0; a < m_positions.GetLength(0); a++) {
				for (int b = 0; b < m_positions.GetLength(1); b++) {
					grown[a, b] = m_positions[a, b];
				}
			}
			m_positions = grown;
		}
		m_positions[i, j] = new Vector3(x, y, 0f);
	}

	public static Vector3 GetVector(int i, int j)
	{
		return m_positions[i, j];
	}
}
