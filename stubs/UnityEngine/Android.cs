// Unity engine stand-in: AndroidJavaObject; logs and records the Java calls it is asked for, none reaches a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string _className;

		public List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			Debug.Log("AndroidJavaObject: new " + className);
		}

		public void Call(string methodName, params object[] args)
		{
			string call = methodName + "(" + string.Join(", ", args) + ")";
			calls.Add(call);
			Debug.Log("AndroidJavaObject " + _className + ": " + call);
		}
	}
}
