// Stand-in for the Unity engine API: the Android Java bridge. There is no Java VM here: calls reach nothing and return empty values.
using System;

#pragma warning disable CS8981 // the engine's own lower-case name

namespace UnityEngine
{
	public struct jvalue
	{
		public bool z; public byte b; public char c; public short s; public int i; public long j; public float f; public double d; public IntPtr l;
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;
		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		public void Dispose() { }
		public void Call(string methodName, params object[] args) { }
		/// <summary>
		/// Returns the type's default value and calls nothing, unlike Unity, which invokes the Java
		/// method through JNI and converts its result.
		/// </summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
		public void Set<FieldType>(string fieldName, FieldType val) { }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public override string ToString() { return m_ClassName ?? base.ToString(); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;
		public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
	}

	public static class AndroidJNIHelper
	{
		public static bool debug { get; set; }
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args != null ? args.Length : 0]; }
		public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs) { }
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Every JNI lookup and call here returns IntPtr.Zero, null, 0 or false, where Unity goes
		/// through the Java VM.
		/// </summary>
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr GetObjectClass(IntPtr obj) { return IntPtr.Zero; }
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetObjectField(IntPtr obj, IntPtr fieldID) { return IntPtr.Zero; }
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return false; }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { }
		public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
		public static void DeleteLocalRef(IntPtr obj) { }
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
	}
}
