// Stand-in for Unity's bridge to the phone's Java side: AndroidJavaClass and AndroidJavaObject
// reach the classes of stubs/Android, which play the Java side's part.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object target;
        internal Type type;

        internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; }
        protected AndroidJavaObject() { }

        internal object Invoke(string method, bool isStatic, object[] args)
        {
            args = args ?? new object[0];
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // The method is picked by name and argument count alone, whereas Unity builds a JNI
            // signature from the argument types.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException("java." + type.Name, method);
            var result = m.Invoke(isStatic ? null : target, args);
            // Strings and numbers also come back wrapped here, whereas Unity returns them as plain
            // values.
            return result == null || result is AndroidJavaObject ? result : new AndroidJavaObject(result, result.GetType());
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, false, args); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, true, args); }
        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<JavaClassAttribute>()?.Name == className);
            if (type == null) throw new TypeLoadException("java class not found: " + className);
        }
    }

    /// <summary>Names the Java class that a stand-in of stubs/Android plays.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; }
        public JavaClassAttribute(string name) { Name = name; }
    }
}
