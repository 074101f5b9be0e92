// Stand-in for the Unity engine (UnityEngine) on Android: AndroidJavaObject and AndroidJavaClass,
// the scripts' way to the Java side, and Unity's Java class com.unity3d.player.UnityPlayer with
// currentActivity and UnitySendMessage, the Java side's way back. Java is not here: a Java class
// is the stand-in C# class of the same full name, reached by reflection; the game's own activity
// is stubs/AndroidSide.cs.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly Type type;
        readonly object instance;

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        internal static Type JavaClass(string className)
        {
            Type t = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        public void Call(string methodName, params object[] args) { Invoke(instance, methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(instance, methodName, args); }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value = type.GetField(fieldName).GetValue(null);
            return (FieldType)(typeof(FieldType) == typeof(AndroidJavaObject) ? new AndroidJavaObject(value.GetType(), value) : value);
        }

        object Invoke(object target, string name, object[] args)
        {
            MethodInfo m = type.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + name);
            return m.Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaClass(className), null) { }
    }
}

namespace com.unity3d.player
{
    /// <summary>Unity's Java class: the activity the game runs in, and messages back to the scripts.</summary>
    public static class UnityPlayer
    {
        public static object currentActivity = new AndroidSide.GameActivity();

        /// <summary>Calls the named method, with the message, on the active GameObject of that name.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngine.GameObject go = UnityEngine.GameObject.Find(gameObjectName);
            if (go == null) UnityEngine.Debug.Log("UnitySendMessage: object " + gameObjectName + " not found");
            else go.SendMessage(methodName, message);
        }
    }
}
