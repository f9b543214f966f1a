/*
 * Pairs a CuResult with a value so callers can check for success before using the value.
 */
using System;

namespace ChameleonCSharpWrapper
{
    public class Maybe<T>
    {
        public CuResult Result;
        public T Value;

        public Maybe(CuResult result, T value)
        {
            Result = result;
            Value = value;
        }

        /// <summary>
        /// Applies func only on Success; a failure passes its Result on with a null value, which is
        /// why M must be a class.
        /// </summary>
        public Maybe<M> Fmap<M>(Func<T, M> func) where M : class
        {
            if (Result != CuResult.Success)
            {
                return new Maybe<M>(Result, null);
            }

            return new Maybe<M>(Result, func(Value));
        }

        public T Data
        {
            get {
                if (Result != CuResult.Success)
                {
                    throw new Exception(Result.ToString());
                }
                return Value;
            }
        }
    }
}
