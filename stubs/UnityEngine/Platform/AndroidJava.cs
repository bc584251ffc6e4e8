// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM here,
// so objects construct fine, each call is printed to the console and answers default(T).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Report("new", args);
        }

        protected void Report(string member, object[] args)
        {
            Debug.Log(string.Format("[Android] {0}.{1}({2}): no Java here", _className, member, args == null ? string.Empty : string.Join(", ", args)));
        }

        public void Call(string methodName, params object[] args)
        {
            Report(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Report(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Report(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Report(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Report(fieldName, null);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
