/*
 * Copies each public field's value from one object to the same-named public field of another,
 * matching by name only.
 */
using System.Reflection;

namespace player.Util
{
    public static class ReflectionHelper
    {
        public static void CopyFieldsValue(this object origin, object target)
        {
            // GetFields with no flags returns public fields, static ones included, and SetValue
            // throws when a value does not fit the target field's type.
            var targetFileds = target.GetType().GetFields();
            var originFields = origin.GetType().GetFields();
            for (int i = 0; i < originFields.Length; ++i)
            {
                for (int j = 0; j < targetFileds.Length; ++j)
                {
                    if (originFields[i].Name == targetFileds[j].Name)
                    {
                        targetFileds[j].SetValue(target, originFields[i].GetValue(origin));
                    }
                }
            }
        }
    }
}
