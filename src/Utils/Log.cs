namespace Utils
{
	public class Log
	{
		public static void t(string str)
		{
			#if UNITY_EDITOR
			UnityEngine.Debug.Log(str);
			#endif
		}
	}
}
