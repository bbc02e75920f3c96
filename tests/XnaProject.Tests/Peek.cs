using System;
using System.Reflection;

namespace XnaProject.Tests
{
    /// <summary>
    /// Reads and sets a screen's private fields, for state the screens keep to themselves.
    /// </summary>
    static class Peek
    {
        static FieldInfo Find(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field;
            }
            throw new ArgumentException(owner.GetType().Name + " has no field " + name);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)Find(owner, name).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            Find(owner, name).SetValue(owner, value);
        }

        /// <summary>
        /// Reads a static class's private field.
        /// </summary>
        public static T Static<T>(Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }
    }
}
