// Stand-in for Unity's Android Java bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass, over JNI).
// There is no Java VM here: a Java class name is looked up among the C# stand-ins in this folder (types
// marked [JavaClass("java.name")]) and each call is made on the stand-in by reflection, with the method,
// field and argument names the Java class has. Only the members the game and the SDK code call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type javaClass;
        internal readonly object instance;

        /// <summary>new ClassName(args) on the Java side.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = AndroidJava.JavaClassAttribute.Find(className);
            instance = AndroidJava.JavaClassAttribute.Construct(javaClass, args ?? new object[0]);
        }

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args) { Invoke(instance, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(instance, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(null, methodName, args)); }
        public T Get<T>(string fieldName) { return Convert<T>(Read(instance, fieldName)); }
        public T GetStatic<T>(string fieldName) { return Convert<T>(Read(null, fieldName)); }

        public void Dispose() { }

        object Invoke(object target, string methodName, object[] args)
        {
            if (args == null) args = new object[0];
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in javaClass.GetMethods(flags).Where(m => m.Name == methodName))
            {
                object[] converted;
                if (AndroidJava.JavaClassAttribute.TryConvertArgs(m.GetParameters(), args, out converted))
                    return m.Invoke(target, converted);
            }
            throw new Exception("java.lang.NoSuchMethodError: no " + (target == null ? "static " : "") + "method with name='" + methodName
                + "' and " + args.Length + " arguments in class " + AndroidJava.JavaClassAttribute.NameOf(javaClass));
        }

        object Read(object target, string fieldName)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = javaClass.GetField(fieldName, flags);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = javaClass.GetProperty(fieldName, flags);
            if (p != null) return p.GetValue(target);
            throw new Exception("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + AndroidJava.JavaClassAttribute.NameOf(javaClass));
        }

        // Java objects come back as AndroidJavaObject, Java strings and primitives as their C# values.
        static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)(value as AndroidJavaObject ?? new AndroidJavaObject(value.GetType(), value));
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            if (typeof(T).IsPrimitive) return (T)System.Convert.ChangeType(value, typeof(T));
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>The Java class itself: CallStatic/GetStatic reach its static members.</summary>
        public AndroidJavaClass(string className) : base(AndroidJava.JavaClassAttribute.Find(className), null) { }
    }
}

namespace AndroidJava
{
    /// <summary>Marks a C# stand-in for the Java class of the given name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string javaName;
        public JavaClassAttribute(string javaName) { this.javaName = javaName; }

        static Dictionary<string, Type> classes;

        internal static Type Find(string className)
        {
            if (classes == null)
                classes = typeof(JavaClassAttribute).Assembly.GetTypes()
                    .Where(t => t.GetCustomAttribute<JavaClassAttribute>() != null)
                    .ToDictionary(t => t.GetCustomAttribute<JavaClassAttribute>().javaName);
            Type type;
            if (className == null || !classes.TryGetValue(className.Replace('/', '.'), out type))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        internal static string NameOf(Type type)
        {
            JavaClassAttribute a = type.GetCustomAttribute<JavaClassAttribute>();
            return a != null ? a.javaName : type.Name;
        }

        internal static object Construct(Type type, object[] args)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                object[] converted;
                if (TryConvertArgs(c.GetParameters(), args, out converted)) return c.Invoke(converted);
            }
            throw new Exception("java.lang.NoSuchMethodError: no constructor with " + args.Length + " arguments in class " + NameOf(type));
        }

        // An AndroidJavaObject argument hands on its Java object, an AndroidJavaClass its class; C# strings
        // and primitives go as Java strings and primitives (widened where the Java parameter is wider).
        internal static bool TryConvertArgs(ParameterInfo[] parameters, object[] args, out object[] converted)
        {
            converted = null;
            if (parameters.Length != args.Length) return false;
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                object a = args[i];
                var javaObject = a as UnityEngine.AndroidJavaObject;
                if (javaObject != null) a = javaObject is UnityEngine.AndroidJavaClass ? javaObject.javaClass : javaObject.instance;
                if (a == null) { if (p.IsValueType) return false; }
                else if (p.IsInstanceOfType(a)) { }
                else if (p == typeof(string) && a is JavaString) a = a.ToString();
                else if (p.IsPrimitive && a.GetType().IsPrimitive && a.GetType() != typeof(bool) && p != typeof(bool)) a = Convert.ChangeType(a, p);
                else return false;
                result[i] = a;
            }
            converted = result;
            return true;
        }
    }
}
