// Stand-in for the Boo runtime's RuntimeServices: only SetProperty, which the game's scripts call.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>
        /// Sets the public property or field of that name on the target, converting the value to
        /// the member's type (a boxed int becomes a float for a float member).
        /// </summary>
        public static void SetProperty(object target, string name, object value)
        {
            var type = target.GetType();
            var property = type.GetProperty(name);
            if (property != null)
            {
                property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
                return;
            }
            var field = type.GetField(name);
            if (field == null)
                throw new MissingMemberException(type.Name, name);
            field.SetValue(target, Convert.ChangeType(value, field.FieldType));
        }
    }
}
