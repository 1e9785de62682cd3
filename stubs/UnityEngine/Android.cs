// Stand-in for Unity's Android bridge. There is no JVM here.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Dispose()
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw new NotImplementedException();
		}

		public void CallStatic(string methodName, params object[] args)
		{
			throw new NotImplementedException();
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			throw new NotImplementedException();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = javaInterface;
		}
	}
}
