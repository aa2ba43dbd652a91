using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Host
{
    // Each start of the game begins with the game's static state as a new process has it, as a restart of the app would.
    internal static class Statics
    {
        static List<KeyValuePair<FieldInfo, object>> s_Snapshot;

        // Arrays and generic collections are copied, so what a run adds to them is gone at the next start.
        static object Copy(object value)
        {
            if (value is Array) return ((Array)value).Clone();
            Type t = value == null ? null : value.GetType();
            if (t == null || !t.IsGenericType || !(value is IEnumerable)) return value;
            foreach (ConstructorInfo c in t.GetConstructors())
            {
                ParameterInfo[] p = c.GetParameters();
                if (p.Length != 1 || !p[0].ParameterType.IsGenericType || !p[0].ParameterType.IsAssignableFrom(t)) continue;
                Type kind = p[0].ParameterType.GetGenericTypeDefinition();
                if (kind == typeof(IEnumerable<>) || kind == typeof(IDictionary<,>)) return c.Invoke(new[] { value });
            }
            return value;
        }

        // The first start records every static of the game as its type first set it; later starts put them back.
        public static void Restore()
        {
            if (s_Snapshot == null)
            {
                s_Snapshot = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type t in typeof(GameData).Assembly.GetTypes())
                {
                    if (t.IsGenericTypeDefinition) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) s_Snapshot.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                }
                return;
            }
            foreach (KeyValuePair<FieldInfo, object> pair in s_Snapshot) pair.Key.SetValue(null, Copy(pair.Value));
        }
    }
}
