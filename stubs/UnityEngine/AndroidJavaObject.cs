// Stand-in for the Unity engine (headless): the JNI bridge; the activity comes from Host.SetActivity.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string className;

		public AndroidJavaObject()
		{
		}

		public virtual void Call(string methodName, params object[] args)
		{
			// Only logs, unlike Unity, which invokes the Java method through JNI.
			Host.Log("AndroidJavaObject " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && Host.activity is FieldType)
				return (FieldType)(object)Host.activity;
			Host.Log("AndroidJavaObject " + className + "." + fieldName + " is not available");
			return default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			this.className = className;
		}
	}
}
