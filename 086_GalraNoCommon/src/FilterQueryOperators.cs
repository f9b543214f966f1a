/*
 * Holds the short string codes for filter comparison operators as public constants, one shared
 * name per code.
 */
namespace GalraNo.Common
{
    /// <summary>
    /// Provider all filter query operators options
    /// </summary>
    public static class FilterQueryOperators
    {
        /// <summary>
        /// Const values are copied into calling assemblies at build time, so changing a code here
        /// requires rebuilding those callers.
        /// </summary>
        public const string EqualOperator = "eq";
        public const string NotEqualOperator = "neq";
        public const string LikeOperator = "like";
        public const string GreatOperator = "gr";
        public const string GreatOrEqualOperator = "ge";
        public const string LessOperator = "ls";
        public const string LessOrEqualOperator = "le";
        public const string InOperator = "in";
        public const string IsOperator = "is";
    }
}
