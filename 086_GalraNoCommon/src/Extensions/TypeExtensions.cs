using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.ComponentModel;

namespace GalraNo.Common.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Determines if <paramref name="item"/> is present within the <paramref name="items"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="items"></param>
        /// <returns><see langword="true"/>if the item is contained within the array; otherwise, <see langword="false"/>.</returns>
        public static bool In<T>(this T item, params T[] items)
        {
            return items.Contains(item);
        }

        /// <summary>
        /// Throws for text the type's converter cannot parse; for a reference type a null
        /// conversion result passes the cast.
        /// </summary>
        public static T Convert<T>(this string value)
        {
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value);
        }

        /// <summary>
        /// Returns the fully qualified name of the <paramref name="type"/>, including
        /// the name of the assembly from which the <paramref name="type"/> was loaded.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetTypeFullName(this Type type)
        {
            if (type == null)
                return "Unknown type";
            // Gives "Namespace.Type,AssemblyName" without version or culture, the short form
            // Type.GetType accepts for loaded assemblies.
            return type.FullName + "," + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Parses the expression and extract the property path.
        /// </summary>
        /// <typeparam name="T">The source type.</typeparam>
        /// <param name="exp">The expression.</param>
        /// <returns>The full property path.</returns>
        public static string GetPathOfProperty<T>(Expression<Func<T, object>> exp)
        {
            return GetPathOfPropertyTyped(exp);
        }

        /// <summary>
        /// Parses the expression and extract the property path.
        /// </summary>
        /// <typeparam name="T">The source type.</typeparam>
        /// <typeparam name="TProperty">The source property type.</typeparam>
        /// <param name="exp">The expression.</param>
        /// <returns>The full property path.</returns>
        public static string GetPathOfPropertyTyped<T, TProperty>(Expression<Func<T, TProperty>> exp)
        {
            // An expression that is not a member access, such as a constant, gives an empty path
            // rather than an error.
            if (!TryFindMemberExpression(exp.Body, out var memberExp))
                return string.Empty;

            var stack = new Stack<string>();

            // Extract all of the properties on the way to this, so if this is
            // (Employee e) => e.Contact.Name, then the stack will have "Contact"
            // pushed on to it, then it exits the loop and "Name" is added, so the
            // result will be Contact.Name

            do
            {
                stack.Push(memberExp.Member.Name);
            } while (TryFindMemberExpression(memberExp.Expression, out memberExp));

            // The stack pops innermost-last, so pushing Name then Contact yields "Contact.Name".
            return string.Join(".", stack.ToArray());
        }

        /// <summary>
        /// Extracts readable properties from a provided object to a dictionary.
        /// </summary>
        /// <typeparam name="T">The source object type.</typeparam>
        /// <param name="obj">The source object to extract properties from.</param>
        /// <param name="selectFieldNames">A hash set contains field names to add to the dictionary.</param>
        /// <returns>A dictionary have keys are property names and values are the retrieved properties.</returns>
        public static Dictionary<string, object> GatherPropertiesWithValues<T>(
            this T obj,
            HashSet<string> selectFieldNames = null,
            bool ignoreCase = true,
            bool returnNameInLowerCase = false
        ) where T : class
        {
            // Extract properties here
            var propertiesWithValues = new Dictionary<string, object>();
            var properties = obj.GetType().GetProperties();
            // The comparer only applies to matching selectFieldNames; dictionary keys keep the
            // exact property name.
            var comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

            foreach (var propertyInfo in properties)
            {
                // A null set means every readable property is included; an empty set includes
                // none.
                if (selectFieldNames is not null && !selectFieldNames.Contains(propertyInfo.Name, comparer))
                {
                    continue;
                }

                // Can not read the property, skipping the rest
                // This case for example when a property only has setter
                if (!propertyInfo.CanRead)
                {
                    continue;
                }

                // Indexed properties are not filtered out and would throw here, since no index
                // arguments are passed.
                var value = propertyInfo.GetValue(obj, null);
                // Lowercasing can make two properties differing only by case collide, and Add then
                // throws on the duplicate key.
                var finalName = returnNameInLowerCase ? propertyInfo.Name.ToLower() : propertyInfo.Name;
                propertiesWithValues.Add(finalName, value);
            }

            return propertiesWithValues;
        }

        /// <summary>
        /// Extracts readable properties from a provided object to a dictionary.
        /// </summary>
        /// <typeparam name="T">The source object type.</typeparam>
        /// <param name="obj">The source object to extract properties from.</param>
        /// <param name="selectFieldNames">A hash set contains field names to add to the dictionary.</param>
        /// <returns>
        /// A dictionary have keys are property names and values are the retrieved properties values converted to string.
        /// </returns>
        public static Dictionary<string, string> GatherPropertiesWithStringValues<T>(
            this T obj,
            HashSet<string> selectFieldNames = null,
            bool ignoreCase = true,
            bool returnNameInLowerCase = false
        ) where T : class
        {
            // Extract properties here
            var propertiesWithValues = new Dictionary<string, string>();
            var dictionary = GatherPropertiesWithValues(
                obj,
                selectFieldNames,
                ignoreCase,
                returnNameInLowerCase
            );

            foreach (var kvp in dictionary)
            {
                // Null values become empty strings, so null and "" cannot be told apart in the
                // result.
                var value = kvp.Value?.ToString() ?? string.Empty;
                propertiesWithValues.Add(kvp.Key, value);
            }

            return propertiesWithValues;
        }

        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> of <paramref name="type"/> with the specified <paramref name="path"/>.
        /// </summary>
        /// <param name="type">The instance type.</param>
        /// <param name="path">The full path of property.</param>
        /// <returns>The <see cref="PropertyInfo"/> if existed; otherwise, <see langword="null"/>.</returns>
        public static (PropertyInfo propertyInfo, string errorMessage) TryGetMemberInfo(this Type type, string path)
        {
            var dotPos = 0;
            PropertyInfo prop = null;

            while (dotPos >= 0)
            {
                // The loop ends after the segment with no dot, leaving prop as the last segment's
                // property; "Contact.Name" resolves Contact, then Name on its type.
                dotPos = path.IndexOf('.');
                var memberName = dotPos >= 0 ? path.Substring(0, dotPos) : path;

                // Lookup ignores case, unlike GetPropertyValue, which matches names exactly.
                prop = type.GetProperty(
                    memberName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase
                );

                if (prop == null)
                {
                    var typeName = type.Name;
                    var errorMessage = $"Property '{memberName}' in type '{typeName}' is not found.";
                    return (null, errorMessage);
                }

                type = prop.PropertyType;
                // When dotPos is -1 this takes Substring(0), leaving path unchanged, but the loop
                // is about to exit.
                path = path.Substring(dotPos + 1);
            }

            return (prop, string.Empty);
        }

        private static bool TryFindMemberExpression(Expression exp, out MemberExpression memberExp)
        {
            if (exp is MethodCallExpression methodCall)
            {
                // For extension methods, e.g. Enumerable.Count, the member will be in the first
                // argument to the method, otherwise it will be the method object.
                if (methodCall.Arguments.Any() == false)
                {
                    // A parameterless call takes its member from the object the method is called on.
                    memberExp = methodCall.Object as MemberExpression;
                }
                else
                {
                    memberExp = methodCall.Arguments[0] as MemberExpression;
                }
            }
            else
            {
                memberExp = exp as MemberExpression;
            }

            if (memberExp != null)
            {
                return true;
            }

            // If we've found a conversion, dig in to its operand
            if (IsConversion(exp))
            {
                if (exp is UnaryExpression ue)
                {
                    memberExp = ue.Operand as MemberExpression;
                    if (memberExp != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private static bool IsConversion(Expression exp)
        {
            return exp.NodeType == ExpressionType.Convert || exp.NodeType == ExpressionType.ConvertChecked;
        }

        /// <summary>
        /// Gets the value of a property by name
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyPath"></param>
        /// <returns></returns>
        public static object GetPropertyValue(object obj, string propertyPath)
        {
            // Only public instance properties are found; a missing segment or a null value along
            // the path returns null instead of throwing.
            string[] properties = propertyPath.Split(['.']);

            foreach (var property in properties)
            {
                if (obj == null)
                {
                    return null;
                }

                var type = obj.GetType();
                PropertyInfo propertyInfo = type.GetProperty(property);

                if (propertyInfo == null)
                {
                    return null;
                }

                obj = propertyInfo.GetValue(obj, null);
            }

            return obj;
        }

        /// <summary>
        /// Returns the value of a property as a target type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="propertyPath"></param>
        /// <returns></returns>
        public static T GetPropertyValue<T>(object obj, string propertyPath)
        {
            object value = GetPropertyValue(obj, propertyPath);

            if (value == null)
            {
                // A missing property and a null value both give default(T), e.g. 0 for int.
                return default;
            }

            // The cast is a direct unbox or reference cast, so an int value read as long throws
            // InvalidCastException.
            return (T)value;
        }
    }
}
