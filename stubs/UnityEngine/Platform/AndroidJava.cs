// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM here, so objects
// construct fine and each call is printed to the console. The calls the game relies on answer as the device does:
// UnityPlayer.currentActivity, getApplicationContext and getSystemService give objects of those Java classes,
// TelephonyManager.getDeviceId a 15-digit id from SystemInfo.deviceUniqueIdentifier, and quatatro.unity.AndroidBitmap's
// createSampleBitmapJPG/createSampleBitmapBytes the picture file's bytes (no resampling here). Any other call answers default(T).
using System;
using System.IO;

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

        T Answer<T>(string member, object[] args)
        {
            Report(member, args);
            object answer = null;
            switch (member)
            {
                case "currentActivity": answer = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"); break;
                case "getApplicationContext": answer = new AndroidJavaObject("android.app.Application"); break;
                case "getSystemService": answer = new AndroidJavaObject("android.telephony.TelephonyManager"); break;
                case "getDeviceId": answer = (Convert.ToUInt64(SystemInfo.deviceUniqueIdentifier.Substring(0, 15), 16) % 1000000000000000).ToString("D15"); break;
                case "createSampleBitmapJPG":
                case "createSampleBitmapBytes": answer = File.Exists((string)args[0]) ? File.ReadAllBytes((string)args[0]) : null; break;
            }
            return answer is T ? (T)answer : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Report(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Report(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName, null);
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
