// Stand-in for Android.Runtime.JNIEnv: no Java VM exists here, so every call does nothing and returns IntPtr.Zero, default or null.
using System;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		public static IntPtr FindClass (string classname) => IntPtr.Zero;
		public static IntPtr FindClass (string className, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle;
		public static IntPtr GetObjectClass (IntPtr jobject) => IntPtr.Zero;
		public static string GetClassNameFromInstance (IntPtr jobject) => null;
		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => false;
		public static IntPtr NewGlobalRef (IntPtr jobject) => IntPtr.Zero;

		public static void DeleteGlobalRef (IntPtr jobject)
		{
		}

		public static void DeleteLocalRef (IntPtr jobject)
		{
		}

		public static IntPtr GetMethodID (IntPtr kls, string name, string signature) => IntPtr.Zero;
		public static IntPtr GetStaticMethodID (IntPtr jclass, string name, string sig) => IntPtr.Zero;
		public static IntPtr NewString (string text) => IntPtr.Zero;
		public static string GetString (IntPtr value, JniHandleOwnership transfer) => null;

		public static IntPtr StartCreateInstance (Type type, string jniCtorSignature, params JValue[] constructorParameters) => IntPtr.Zero;
		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => IntPtr.Zero;

		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
		{
		}

		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
		{
		}

		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod) => false;
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, JValue[] parms) => false;
		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, JValue[] parms) => IntPtr.Zero;

		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue[] parms)
		{
		}

		public static bool CallStaticBooleanMethod (IntPtr jclass, IntPtr jmethod) => false;
		public static int CallStaticIntMethod (IntPtr jclass, IntPtr jmethod) => 0;
		public static IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod) => IntPtr.Zero;

		public static void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod, JValue[] parms)
		{
		}
	}
}
