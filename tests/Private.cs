/*
 * Reflection helpers that let tests call, read and write members of an object by name. The binding
 * flags take public and non-public instance members alike.
 */
using System.Reflection;

namespace VideoOS.Tests
{
    /// <summary>
    /// Reaches a form's private members, so that its rules run without showing it.
    /// </summary>
    static class Private
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Call(object target, string method)
        {
            // EmptyTypes picks the overload with no parameters; a name with no such method throws
            // when Invoke is called on the null lookup.
            return target.GetType().GetMethod(method, Flags, null, System.Type.EmptyTypes, null).Invoke(target, null);
        }

        public static object Get(object target, string member)
        {
            PropertyInfo property = target.GetType().GetProperty(member, Flags);
            // A property of that name wins, and only when none exists is a field looked up; a name
            // matching neither throws.
            return property != null ? property.GetValue(target) : target.GetType().GetField(member, Flags).GetValue(target);
        }

        public static void Set(object target, string member, object value)
        {
            PropertyInfo property = target.GetType().GetProperty(member, Flags);
            if (property != null)
                property.SetValue(target, value);
            else
                target.GetType().GetField(member, Flags).SetValue(target, value);
        }
    }
}
