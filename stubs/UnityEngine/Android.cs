// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): no Java
// runs; each call is printed as "android: <class or field>.<method>(<args>)". The activity's
// last ShowAlertView is kept so the example host can answer it as the device would.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string name;

        // Callback object and tag of the last alert the activity showed.
        public static string alertCallback;
        public static string alertTag;

        public AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
            if (methodName == "ShowAlertView")
            {
                alertCallback = (string)args[0];
                alertTag = (string)args[1];
            }
        }

        public T Get<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }

        protected void Print(string methodName, object[] args)
        {
            Console.WriteLine("android: " + name + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return Get<T>(fieldName);
        }
    }
}
