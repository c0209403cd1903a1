// Stand-in for the Unity engine, which can't be had here: only the members that the SDK calls.
// AndroidJavaObject and AndroidJavaClass stand in for Unity's Java bridge and the device's Java
// side; there is no Java VM behind them.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        LinuxEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// The platform named by the environment variable UNITY_PLATFORM, else the editor.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p)
                    ? p : RuntimePlatform.WindowsEditor;
            }
        }
    }

    public class Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the file under Resources/ in the program's base directory whose path, less its
        /// extension, is path; null when there is none.
        /// </summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            return file == null ? null : new TextAsset(File.ReadAllText(file));
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>
        /// Answers with the lower-case hex SHA-1 of the class name, the method name and the call's
        /// string arguments, so the same call always gets the same answer.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            string call = string.Join("\n", new[] { className, methodName }.Concat(args.OfType<string>()));
            using (SHA1 sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(call));
                return (T)(object)string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }
}
