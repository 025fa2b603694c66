// Stand-in for the Unity engine (not Unity's code): calls into Android's Java. There is no Java
// here: the device's locale is this machine's culture, other calls answer an empty value, and an
// object asked for is a new empty one.
using System;
using System.Globalization;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		public void Call(string methodName, params object[] args) { }
		public void CallStatic(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public void Dispose() { }

		T Answer<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(name == "getDefault" ? m_className : name);
			if (m_className == "java.util.Locale" && typeof(T) == typeof(string))
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				RegionInfo region = culture.Name.Contains("-") ? new RegionInfo(culture.Name) : null;
				switch (name)
				{
					case "getLanguage": return (T)(object)culture.TwoLetterISOLanguageName;
					case "getCountry": return (T)(object)(region?.TwoLetterISORegionName ?? "");
					case "getDisplayCountry": return (T)(object)(region?.EnglishName ?? "");
				}
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
