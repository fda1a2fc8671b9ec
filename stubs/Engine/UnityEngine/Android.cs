// Stand-in for Unity's bridge to Android Java classes (AndroidJavaObject, AndroidJavaClass).
// There is no Java side here: a call is logged and reaches nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + className + "." + methodName + " (no Java side)");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }
    }
}
