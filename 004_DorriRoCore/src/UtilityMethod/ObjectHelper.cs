using System.Reflection;

namespace DorriRo.Core.UtilityMethod
{
    public static class ObjectHelper
    {
        /// <summary>
        /// The value of the named public or non-public instance field of obj; null when obj is null
        /// or has no such field.
        /// </summary>
        public static object GetFieldValue(string fieldName, object obj)
        {
            if (obj == null)
            {
                return null;
            }
            FieldInfo field = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return field == null ? null : field.GetValue(obj);
        }
    }
}
