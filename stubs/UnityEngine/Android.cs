// Unity engine stand-in: AndroidJavaObject; logs the Java calls it is asked for, none reaches a device.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			Debug.Log("AndroidJavaObject: new " + className);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + _className + ": " + methodName + "(" + string.Join(", ", args) + ")");
		}
	}
}
