// Stand-in for the game engine (UnityEngine): the bridge to Java classes. A Java class name maps to its
// stand-in in stubs/Android, whose members are called by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(Android.UnityPlayer) },
			{ "com.inappbilling.UnityBilling.BillingExample", typeof(Android.BillingExample) },
		};

		internal readonly Type type;
		internal readonly object instance;

		internal AndroidJavaObject(Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		static object Wrap(object value)
		{
			return value == null || value is string || value.GetType().IsPrimitive ? value : new AndroidJavaObject(value.GetType(), value);
		}

		static object Unwrap(object value) { return value is AndroidJavaObject o ? o.instance : value; }

		internal object Invoke(string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
			// Looks up by name only, not by the argument types as the engine does.
			MethodInfo method = type.GetMethod(methodName, flags);
			if (method == null) throw new MissingMethodException(type.Name, methodName);
			return Wrap(method.Invoke(instance, Array.ConvertAll(args, Unwrap)));
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		/// <summary>
		/// Releases nothing in this stub, unlike the engine, whose Dispose frees the Java object
		/// reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(javaClasses[className], null) { }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
			return value == null ? default(T) : (T)(object)new AndroidJavaObject(value.GetType(), value);
		}
	}
}
