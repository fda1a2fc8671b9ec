/*
 * Routes formatted log lines to a pluggable LogWriter; while none is set, the output is dropped.
 * The GotInvalid helpers build a "Type.Method got invalid Name: value" line using NameOf.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PvpFight35.QyUtlity
{
    public class QyConsole
    {
        public static Action<string> LogWriter { get; internal set; }

        public static void WriteLine(string format, params object[] args)
        {
            // string.Format runs before the writer check, so a malformed format string throws even
            // when nothing would be logged.
            var s = string.Format(format, args);
            WriteLine(s);
        }

        /// <summary>
        /// 获取了非法 枚举 输入时
        /// </summary>
        public static void GotInvalid<T>(MethodBase method, T value) where T : struct, IConvertible
        {
            // The type name comes from the value's runtime type, e.g. an enum value reports its
            // enum's name.
            GotInvalid(method, NameOf.Type(value), value);
        }

        public static void GotInvalid<T>(MethodBase method, string typeName, T value)
        {
            WriteLine("{0} got invalid {1}: {2}", NameOf.TypeMethod(method), typeName, value);
        }

        public static void GotInvalidFromData<T>(MethodBase method, string typeName, T value, string originString)
        {
            WriteLine("{0} got invalid {1}: {2}, from: [{3}]", NameOf.TypeMethod(method), typeName, value, originString);
        }

        public static void WriteLine(string s)
        {
            if (LogWriter != null)
            {
                LogWriter(s);
            }
            else
            {
                // 服务器里无 Unity 的 Debug.Log
            }
        }
    }
}
