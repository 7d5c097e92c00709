// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: off Android there is no JVM, so they throw.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected AndroidJavaObject() { }
		internal static Exception Off() => new PlatformNotSupportedException("AndroidJavaObject: no Java VM off Android.");
		public T Call<T>(string methodName, params object[] args) => throw Off();
		public T GetStatic<T>(string fieldName) => throw Off();
		public T CallStatic<T>(string methodName, params object[] args) => throw Off();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) => throw Off();
	}
}
