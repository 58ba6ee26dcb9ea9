using System;
using System.Collections.Generic;
using System.Linq;

namespace evsaza
{
    /// <summary>
    /// randomly selects an index in an array / list / collection,
    /// returns the value of the element at that index
    /// </summary>
    public static class LinqExtensions
    {
        private static Random _random;

        /// <summary>
        /// One generator, created on first use and shared by all calls.
        /// </summary>
        private static Random Random
        {
            get
            {
                if(_random == null)
                {
                    _random = new Random();
                }

                return _random;
            }
        }

        /// <summary>
        /// The upper bound of Next is exclusive, so a length of 5 gives an index from 0 to 4. An
        /// empty input yields index 0 and throws.
        /// </summary>
        public static T RandomElement<T>(this T[] arr) =>
            arr[Random.Next(0, arr.Length)];
        
        public static T RandomElement<T>(this System.Collections.Generic.ICollection<T> collection) =>
            collection.ElementAt(Random.Next(0, collection.Count));

        public static T RandomElement<T>(this System.Collections.Generic.IList<T> list) =>
            list[Random.Next(0, list.Count)];
    }
}
