/*
 * Wraps a possibly-null value as an option. Only null counts as absent, so value types always hold
 * a value, and enumerating yields zero or one item.
 */
using System.Collections;
using System.Collections.Generic;

namespace DriverApp.Services
{
    public static class Maybe
    {
        public static IMaybe<T> From<T>(T value) => new Maybe<T>(value);
    }

    public class Maybe<T> : IMaybe<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        public Maybe(T value)
        {
            _value = value;
            _hasValue = value != null;
        }

        public IMaybe<TB> Bind<TB>(Converter<T, TB> f) => _hasValue ? f(_value) : new Maybe<TB>(default);

        /// <summary>
        /// Returns null when empty, so check IsSome first.
        /// </summary>
        public T Value() => _value;

        public bool IsSome() => _hasValue;

        public IEnumerator<T> GetEnumerator()
        {
            if (_hasValue)
            {
                yield return _value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
