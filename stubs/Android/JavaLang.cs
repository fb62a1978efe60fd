// Stand-ins for the Java core classes the SDK code builds arrays with: java.lang.String (a string object
// made with `new AndroidJavaObject("java.lang.String", text)`) and java.lang.reflect.Array (newInstance, set).
namespace AndroidJava
{
    [JavaClass("java.lang.String")]
    public class JavaString
    {
        readonly string value;
        public JavaString(string value) { this.value = value ?? ""; }
        public override string ToString() { return value; }
    }

    [JavaClass("java.lang.reflect.Array")]
    public static class JavaArray
    {
        /// <summary>A Java array of the given element class and length (held as object[]).</summary>
        public static object[] newInstance(System.Type componentType, int length) { return new object[length]; }

        public static void set(object[] array, int index, object value) { array[index] = value; }
    }
}
