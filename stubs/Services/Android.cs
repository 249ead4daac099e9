// Stand-in for Unity's Android bridge (a device): the Java calls are printed, nothing else.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Prints each Java construction, call and static field read instead of reaching Java, unlike
    /// Unity. A string result is the call's name, an object result is a new object of that name,
    /// and others are default.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("Android: new " + className + "(" + Describe(args) + ")");
        }

        internal static string Describe(object[] args) { return string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : Convert.ToString(a))); }

        public void Call(string methodName, params object[] args) { Console.WriteLine("Android: " + className + "." + methodName + "(" + Describe(args) + ")"); }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("Android: " + className + "." + fieldName);
            return Result<T>(className + "." + fieldName);
        }

        private static T Result<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(name);
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
