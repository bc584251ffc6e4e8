using UnityEngine;

namespace Plugins.Android
{
    /// <summary>
    /// Bridge to the Java class quatatro.unity.AndroidBitmap, which reads an image file scaled down to a size.
    /// </summary>
    public class AndroidBitmap
    {
        static AndroidJavaClass _javaClass;

        public static void InitAndroidJavaClass()
        {
            _javaClass = new AndroidJavaClass("quatatro.unity.AndroidBitmap");
        }

        public static byte[] createSampleBitmapBytes(string path, int width, int height)
        {
            return _javaClass.CallStatic<byte[]>("createSampleBitmapBytes", new object[] { path, width, height });
        }
    }
}
