/*
 * Translates a predicate lambda over T into a text filter: lambda-parameter properties become bare
 * names, comparisons become word operators, && becomes "and", string Contains becomes "like" and
 * collection Contains becomes "in" with pipe-separated values. ToString walks the lambda body
 * recursively through ExpressionToString, dispatching on node type. Any subexpression that does
 * not use the parameter is evaluated at build time, captured variables and method calls by
 * compiling a small parameterless lambda and statics by reflection, then printed through
 * FormatValue. FillWhere stores the lambda for a later ToString, and the static Where does both on
 * a new builder. Unsupported shapes throw NotSupportedException.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace GalraNo.Common.Helpers
{
    public class FilterBuilder<T>
    {
        private Expression<Func<T, bool>>? _expression;
        /// <summary>
        /// Lookup is by exact runtime type: bool prints as lowercase "true"/"false", and DateTime
        /// uses the invariant culture's default month/day/year hour:minute:second form.
        /// </summary>
        private readonly Dictionary<Type, Func<object, string>> _typeFormatters = new()
        {
            { typeof(bool), value => value.ToString().ToLower() },
            { typeof(DateTime), value => FormattableString.Invariant($"{value}") },
        };

        public FilterBuilder<T> FillWhere(Expression<Func<T, bool>> expression)
        {
            // Replaces any previously stored expression and returns this so ToString can be
            // chained.
            _expression = expression;
            return this;
        }

        public static string Where(Expression<Func<T, bool>> expression)
        {
            var builder = new FilterBuilder<T>();
            return builder.FillWhere(expression).ToString();
        }

        public override string ToString()
        {
            if (_expression == null) return string.Empty;

            // Only the body is translated, and the parameter never appears in the output, because
            // members on it print as bare names.
            var result = ExpressionToString(_expression.Body);
            return result;
        }

        private string ExpressionToString(Expression expression)
        {
            // For o => o.Age >= 18 && o.Active == true, the dispatch yields "Age ge 18 and Active
            // eq true".
            return expression switch
            {
                BinaryExpression binary => HandleBinaryExpression(binary),
                MemberExpression member => HandleMemberExpression(member),
                ConstantExpression constant => HandleConstantExpression(constant),
                MethodCallExpression methodCall => HandleMethodCallExpression(methodCall),
                UnaryExpression unary => HandleUnaryExpression(unary),
                NewArrayExpression newArray => HandleNewArrayExpression(newArray),
                _ => throw new NotSupportedException($"Expression type {expression.NodeType} is not supported")
            };
        }

        private string HandleBinaryExpression(BinaryExpression binary)
        {
            var left = ExpressionToString(binary.Left);
            var right = ExpressionToString(binary.Right);
            var @operator = GetOperatorString(binary.NodeType);

            // No parentheses are added, so a && (b && c) and (a && b) && c print the same text.
            return $"{left} {@operator} {right}";
        }

        private string HandleMemberExpression(MemberExpression member)
        {
            // Handle nested member access (e.g., o.Details.EndDate or a captured variable's property)
            if (member.Expression is MemberExpression parentMember)
            {
                // A chain that can be evaluated, such as a captured object's property, becomes its
                // value; one rooted in the lambda parameter, such as o.Details.EndDate, fails to
                // compile and falls back to the dotted path "Details.EndDate".
                if (TryHandleVariableOrPropertyMember(member, out var variable))
                {
                    return variable;
                }

                return $"{ExpressionToString(parentMember)}.{member.Member.Name}";
            }

            // Handle parameter.Property expressions (e.g., o.EndDate)
            if (member.Expression is ParameterExpression)
            {
                // The parameter prefix is dropped, so o.EndDate prints as "EndDate".
                return member.Member.Name;
            }

            // Handle direct static member access (e.g., DateTime.Now, DateTime.UtcNow)
            if (member.Expression is null)
            {
                return HandleStaticMember(member);
            }

            // Handle variable/property of closure
            return HandleVariableOrPropertyMember(member);
        }

        private string HandleStaticMember(MemberExpression member)
        {
            if (member.Member.DeclaringType == typeof(DateTime))
            {
                // Properties such as DateTime.Now are read once when the filter is built, so the
                // text holds a fixed moment formatted by the invariant DateTime formatter.
                var value = GetStaticMemberValue(member);
                return FormatValue(value);
            }

            // Handle static field access (including enums)
            if (member.Member is FieldInfo { IsStatic: true, FieldType.IsEnum: true } fieldInfo)
            {
                // The field's value is printed by FormatValue's enum branch as the member name,
                // keeping its original casing.
                return FormatValue(fieldInfo.GetValue(null));
            }

            // For other static members, try to evaluate them
            var staticValue = GetStaticMemberValue(member);
            return FormatValue(staticValue);
        }

        private string HandleVariableOrPropertyMember(MemberExpression member)
        {
            try
            {
                // Compiles a delegate on every call, so each resolved member costs one
                // compilation.
                var value = GetMemberValue(member);
                return FormatValue(value);
            }
            catch (Exception ex)
            {
                throw new NotSupportedException($"Cannot resolve member '{member.Member.Name}'. Only static members, constants, and entity properties are supported.", ex);
            }
        }

        private bool TryHandleVariableOrPropertyMember(MemberExpression member, out string result)
        {
            try
            {
                // Any failure is swallowed and reported as false, so the caller can fall back to
                // the dotted member path.
                result = HandleVariableOrPropertyMember(member);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        private string HandleConstantExpression(ConstantExpression constant)
        {
            return FormatValue(constant.Value);
        }

        private string HandleNewArrayExpression(NewArrayExpression newArray)
        {
            // Elements may only be constants or member accesses, and they are joined with "|", so
            // new[] {1, 2, 3} prints "1|2|3".
            var values = newArray.Expressions.Select(expr =>
                expr switch
                {
                    ConstantExpression constant => FormatValue(constant.Value),
                    MemberExpression member => HandleMemberExpression(member),
                    _ => throw new NotSupportedException($"Array element type {expr.NodeType} is not supported")
                }
            );

            return FormatCollection(values);
        }

        private string HandleMethodCallExpression(MethodCallExpression methodCall)
        {
            // Handle string methods
            if (methodCall.Method.DeclaringType == typeof(string))
            {
                // String methods are checked first, so string Contains becomes "like" and not the
                // collection "in" form.
                return HandleStringMethod(methodCall);
            }

            // Handle Contains methods - check this BEFORE Assets access since Assets.Contains should be handled as Contains
            if (methodCall.Method.Name == "Contains")
            {
                // Matches any method named Contains, whatever its declaring type, such as
                // List<T>.Contains, Enumerable.Contains or MemoryExtensions.Contains.
                return HandleContainsMethod(methodCall);
            }

            // Handle Assets[Key] access (only if it's not a Contains method)
            if (methodCall.Method.Name == "get_Item" && methodCall.Method.ReturnType == typeof(string))
            {
                // Covers string-returning indexers, so o.Assets["Color"] becomes "Assets.Color".
                return HandleAssetsMethod(methodCall);
            }

            // Handle other instance methods
            if (methodCall.Object != null)
            {
                // Other instance calls are evaluated, so one that uses the lambda parameter cannot
                // compile and becomes a NotSupportedException.
                return HandleInstanceMethodCall(methodCall);
            }

            // Static methods other than string methods and Contains reach this point.
            throw new NotSupportedException($"Method {methodCall.Method.Name} is not supported");
        }

        private string HandleInstanceMethodCall(MethodCallExpression methodCall)
        {
            try
            {
                var value = GetMethodCallValue(methodCall);
                return FormatValue(value);
            }
            catch (Exception ex)
            {
                throw new NotSupportedException($"Method {methodCall.Method.Name} cannot be evaluated. Only methods that can be compiled and executed at build time are supported.", ex);
            }
        }

        private string HandleStringMethod(MethodCallExpression methodCall)
        {
            var instanceString = ExpressionToString(methodCall.Object!);
            var args = methodCall.Arguments.Select(ExpressionToString).ToArray();

            return methodCall.Method.Name switch
            {
                "Contains" => $"{instanceString} like {args[0]}",
                _ => throw new NotSupportedException($"String method {methodCall.Method.Name} is not supported")
            };
        }

        private string HandleAssetsMethod(MethodCallExpression methodCall)
        {
            var instanceString = ExpressionToString(methodCall.Object!);
            var args = methodCall.Arguments.Select(ExpressionToString).ToArray();

            // For Assets[Key] access, return it as Assets.Key
            if (instanceString == "Assets" && args.Length == 1)
            {
                return $"{instanceString}.{args[0]}";
            }

            throw new NotSupportedException($"{methodCall.Method.Name} is not recognized as Assets[Key] method.");
        }

        private string HandleContainsMethod(MethodCallExpression methodCall)
        {
            // Handle instance method: collection.Contains(item)
            if (methodCall.Object != null)
            {
                var propertyExpression = methodCall.Object;
                var searchValue = ExpressionToString(methodCall.Arguments[0]);

                // Use direct evaluation on the expression tree
                var resultObject = GetCollectionValues(propertyExpression);

                return $"{searchValue} in {resultObject}";
            }
            // Handle static Enumerable.Contains method: Enumerable.Contains(collection, item)
            // (C# 14 binds array.Contains to MemoryExtensions.Contains(span, item, comparer = null))
            else if (methodCall.Arguments.Count == 2
                     || (methodCall.Arguments.Count == 3 && methodCall.Arguments[2] is ConstantExpression { Value: null }))
            {
                var collectionExpression = methodCall.Arguments[0];
                var searchValue = ExpressionToString(methodCall.Arguments[1]);

                // Use direct evaluation on the expression tree
                var resultObject = GetCollectionValues(collectionExpression);

                return $"{searchValue} in {resultObject}";
            }

            throw new NotSupportedException("Unsupported Contains method pattern");
        }

        private string GetCollectionValues(Expression collectionExpression)
        {
            // Resolve the collection expression to its formatted values
            return collectionExpression switch
            {
                NewArrayExpression newArray => HandleNewArrayExpression(newArray),
                ListInitExpression listInit => HandleListInitExpression(listInit),
                ConstantExpression constant => FormatCollection(constant.Value),
                MemberExpression member => GetMemberCollectionValues(member),
                MethodCallExpression methodCall => HandleMethodCallCollection(methodCall),
                UnaryExpression { NodeType: ExpressionType.Convert } unary => HandleConvertCollection(unary),
                _ => throw new NotSupportedException($"Collection expression type {collectionExpression.NodeType} is not supported")
            };
        }

        private string HandleListInitExpression(ListInitExpression listInit)
        {
            // Each initializer's arguments are flattened, so list items print in order, while
            // dictionary initializers interleave keys and values as "k1|v1|k2|v2". The Convert
            // branch evaluates the inner operand without its cast, so the value is formatted as
            // its pre-conversion type.
            var values = listInit.Initializers
                .SelectMany(init => init.Arguments)
                .Select(arg =>
                    arg switch
                    {
                        ConstantExpression constant => FormatValue(constant.Value),
                        MemberExpression member => FormatValue(GetMemberValue(member)),
                        MethodCallExpression methodCall => FormatValue(GetMethodCallValue(methodCall)),
                        UnaryExpression { NodeType: ExpressionType.Convert } unaryArg => FormatValue(GetLambdaValue(Expression.Convert(unaryArg.Operand, typeof(object)))),
                        _ => FormatValue(GetLambdaValue(Expression.Convert(arg, typeof(object))))
                    }
                );

            return FormatCollection(values);
        }

        private string HandleConvertCollection(UnaryExpression unary)
        {
            // Check for nested array expression
            if (unary.Operand is NewArrayExpression newArray)
            {
                return HandleNewArrayExpression(newArray);
            }
            
            // Check for closure variable member
            if (unary.Operand is MemberExpression member)
            {
                return GetMemberCollectionValues(member);
            }

            // Check for constant operand
            if (unary.Operand is ConstantExpression constant)
            {
                return FormatCollection(constant.Value);
            }

            throw new NotSupportedException($"Unsupported convert expression in collection: {unary.Operand.NodeType}");
        }

        private string HandleMethodCallCollection(MethodCallExpression methodCall)
        {
            // Handle implicit conversion operators
            if (methodCall.Method.Name == "op_Implicit" && methodCall.Arguments.Count == 1)
            {
                // An array converted implicitly to a span is resolved as the array itself; a span
                // is a ref struct and cannot be boxed to object for compiled evaluation.
                return GetCollectionValues(methodCall.Arguments[0]);
            }

            // Evaluate other method calls that produce a collection
            var values = GetMethodCallValue(methodCall);
            return FormatCollection(values);
        }

        private string GetMemberCollectionValues(MemberExpression member)
        {
            var values = GetMemberValue(member);
            return FormatCollection(values);
        }

        private string FormatCollection(object collection)
        {
            // A string also passes this check and is split into its characters.
            if (collection is not System.Collections.IEnumerable enumerable)
            {
                throw new NotSupportedException("Collection is not enumerable");
            }

            var formattedValues = new List<string>();
            foreach (var item in enumerable)
            {
                formattedValues.Add(FormatValue(item));
            }

            // An empty collection yields an empty string, leaving nothing after "in".
            return string.Join("|", formattedValues) ?? "";
        }

        private static object GetMemberValue(MemberExpression member)
        {
            // The boxing conversion lets value-type results come back through a Func<object>.
            var objectMember = Expression.Convert(member, typeof(object));
            return GetLambdaValue(objectMember);
        }

        private static object GetMethodCallValue(MethodCallExpression methodCall)
        {
            var objectMember = Expression.Convert(methodCall, typeof(object));
            return GetLambdaValue(objectMember);
        }

        private static object GetLambdaValue(UnaryExpression objectMember)
        {
            // The lambda has no parameters, so compiling any expression that references the
            // filter's parameter fails here.
            var getterLambda = Expression.Lambda<Func<object>>(objectMember);
            var getter = getterLambda.Compile();
            return getter();
        }

        private static object GetStaticMemberValue(MemberExpression member)
        {
            // Static fields and properties are read by reflection with a null target.
            return member.Member switch
            {
                FieldInfo field => field.GetValue(null),
                PropertyInfo property => property.GetValue(null),
                _ => throw new NotSupportedException($"Unsupported static member type: {member.Member.MemberType}")
            };
        }

        private string HandleUnaryExpression(UnaryExpression unary)
        {
            if (unary.NodeType == ExpressionType.Convert)
            {
                // Conversions are transparent, and only the operand is printed.
                return ExpressionToString(unary.Operand);
            }

            if (unary.NodeType == ExpressionType.Not)
            {
                var operand = ExpressionToString(unary.Operand);
                // Only a negated AndAlso is parenthesized; !o.Active prints "not Active", and !(a
                // == b) prints "not a eq b".
                return unary.Operand.NodeType == ExpressionType.AndAlso ? $"not ({operand})" : $"not {operand}";
            }

            throw new NotSupportedException($"Unary operator {unary.NodeType} is not supported");
        }

        private string FormatValue(object? value)
        {
            // A null prints the literal word, so o.Name == null becomes "Name eq null".
            if (value == null) return "null";

            var type = value.GetType();

            // Check type-specific formatters first
            if (_typeFormatters.TryGetValue(type, out var formatter))
            {
                return formatter(value);
            }

            // Handle enums using type information
            if (type.IsEnum)
            {
                // Enums print their member name in its original casing, and strings print unquoted
                // and unchanged.
                return $"{value}";
            }

            // Handle strings
            if (value is string)
            {
                return $"{value}";
            }

            // For other types, return the value as is
            return value.ToString().ToLower();
        }

        private static string GetOperatorString(ExpressionType expressionType)
        {
            // Only these seven node types are mapped, with "gr" for greater-than and "ls" for
            // less-than; OrElse, arithmetic and every other operator throw.
            return expressionType switch
            {
                ExpressionType.Equal => "eq",
                ExpressionType.NotEqual => "neq",
                ExpressionType.GreaterThan => "gr",
                ExpressionType.GreaterThanOrEqual => "ge",
                ExpressionType.LessThan => "ls",
                ExpressionType.LessThanOrEqual => "le",
                ExpressionType.AndAlso => "and",
                _ => throw new NotSupportedException($"Operator {expressionType} is not supported")
            };
        }
    }
}
