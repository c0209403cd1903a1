/*
 * Resolves signing and encryption key strings and a message string for the SDK. In the Unity
 * editor each getter reads LocalData. On other platforms it gets the current Unity activity and
 * calls a Java helper object through AndroidJavaObject, passing the activity, the package name and
 * a hash of the current time. Platform decides which path runs, and its flags are read once when
 * that class initializes.
 */
using UnityEngine;
using App.Strings;

namespace Telnoza.Game.SDK
{
    public class Platform
    {
        /// <summary>
        /// Static field initializers run once, so these flags hold Application.platform as it was
        /// at first access.
        /// </summary>
        public static bool Editor = Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.LinuxEditor;
        public static bool Android = Application.platform == RuntimePlatform.Android;
        public static bool IOS = Application.platform == RuntimePlatform.IPhonePlayer;
    }
    public class SecurityConst
    {
        /// <summary>
        /// Set once at type initialization. It serves as the map key in the editor and as an
        /// argument to the Java message method.
        /// </summary>
        public static string RandomIndex = StringPool.RandomIndexText();
        public static string GetSecretKey()
        {
            if(Platform.Editor)
                return LocalData.Instance.GetE();

            // Only the editor check is made, so every platform other than the editor takes this
            // Android path.
            AndroidJavaObject activity = new AndroidJavaClass(StringPool.UnityPlayerClass()).GetStatic<AndroidJavaObject>(StringPool.CurrentActivityField());
            var nativeHelper = new AndroidJavaObject(StringPool.HelperClass());
            // DateTime.Now.GetHashCode() differs from call to call, so this argument is not a
            // fixed value.
            return nativeHelper.Call<string>(StringPool.GetKeyMethod(), activity, StringPool.PackageName(), System.DateTime.Now.GetHashCode());
        }

        public static string GetSecretKey2()
        {
            string r;
            if (Platform.Editor)
            {
                r = LocalData.Instance.GetE2();
                // LocalData returns EmptyValue when its asset failed to load, so this substitutes
                // FallbackSecretKey in that case. GetSecretKey and GetSignKey have no such
                // fallback.
                if (StringPool.EmptyValue().Equals(r))
                    r = StringPool.FallbackSecretKey();
                return r;
            }
            
            AndroidJavaObject activity = new AndroidJavaClass(StringPool.UnityPlayerClass()).GetStatic<AndroidJavaObject>(StringPool.CurrentActivityField());
            var nativeHelper = new AndroidJavaObject(StringPool.HelperClass());

            return nativeHelper.Call<string>(StringPool.GetSecretKeyMethod(), activity, StringPool.PackageName(), System.DateTime.Now.GetHashCode());
        }

        public static string GetSignKey()
        {
            if(Platform.Editor)
            return LocalData.Instance.GetI();

            AndroidJavaObject activity = new AndroidJavaClass(StringPool.UnityPlayerClass()).GetStatic<AndroidJavaObject>(StringPool.CurrentActivityField());
            var nativeHelper = new AndroidJavaObject(StringPool.HelperClass());

            return nativeHelper.Call<string>(StringPool.GetSignKeyMethod(), activity, StringPool.PackageName(), System.DateTime.Now.GetHashCode());
        }

        public static string GetRandomMsg()
        {
            if (Platform.Editor)
                return LocalData.Instance.GetR(RandomIndex);

            AndroidJavaObject activity = new AndroidJavaClass(StringPool.UnityPlayerClass()).GetStatic<AndroidJavaObject>(StringPool.CurrentActivityField());
            var nativeHelper = new AndroidJavaObject(StringPool.HelperClass());

            // The argument order differs from the other calls: RandomIndex comes right after the
            // activity, before the package name.
            return nativeHelper.Call<string>(StringPool.GetMessageMethod(), activity, RandomIndex, StringPool.PackageName(), System.DateTime.Now.GetHashCode());

        }
    }
}
