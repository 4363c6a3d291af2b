// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject (calls into the Android device's Java side):
// prints what it is asked; a field gives an object named after it, a call gives the default value.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string javaName;

        internal AndroidJavaObject(string javaName, bool _)
        {
            this.javaName = javaName;
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine($"[Android] {javaName}.{fieldName}");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(javaName + "." + fieldName, false) : default;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Console.WriteLine($"[Android] {javaName}.{methodName}({string.Join(", ", args.Select(a => a?.ToString()))})");
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
        }
    }
}
