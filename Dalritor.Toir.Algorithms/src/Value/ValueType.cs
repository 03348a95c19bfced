/*
 * Describes a kind of value: its name, zero, comparers and converters, supplied through an Init
 * bag of fields and checked in the constructor. Two value types are equal when their names are
 * equal. Each instance also owns one IncorrectValue marker, a value that absorbs arithmetic and
 * equals only itself.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Value
{
    public class ValueType : IValueType
    {
        /// <summary>
        /// Every Init field except Comparer and EqualityComparer must be non-null; those two may
        /// stay null and are then returned as null by their properties.
        /// </summary>
        public ValueType(Init init)
        {
            if (init == null)
            {
                throw new ArgumentNullException(nameof(init));
            }

            if (init.Name == null)
            {
                throw new ArgumentNullException("init.Name");
            }

            if (init.Zero == null)
            {
                throw new ArgumentNullException("init.Zero");
            }

            if (init.Converter == null)
            {
                throw new ArgumentNullException("init.Converter");
            }

            if (init.SystemTypeConverter == null)
            {
                throw new ArgumentNullException("init.SystemTypeConverter");
            }

            if (init.SystemType == null)
            {
                throw new ArgumentNullException("init.SystemType");
            }

            _name = init.Name;
            _zero = init.Zero;
            _comparer = init.Comparer;
            _equalityComparer = init.EqualityComparer;
            _converter = init.Converter;
            _systemTypeConverter = init.SystemTypeConverter;
            _systemType = init.SystemType;

            // Created once per value type, so IncorrectValue is the same object for the life of
            // this instance and identity checks can recognise it.
            IncorrectValue = new IncorrectValueSingleton(this);
        }

        public string Name { get { return _name; } }
        public IValue Zero { get { return _zero; } }
        public IComparer<IValue> Comparer { get { return _comparer; } }
        public IEqualityComparer<IValue> EqualityComparer { get { return _equalityComparer; } }

        public IConverter<IValue, decimal?> Converter { get { return _converter; } }
        public IConverter<IValue, object> SystemTypeConverter { get { return _systemTypeConverter; } }
        public Type SystemType { get { return _systemType; } }

        public IValue IncorrectValue { get; }
        /// <summary>
        /// Compares by Name only, with ordinal string equality; zero, comparers and converters play
        /// no part.
        /// </summary>
        public bool Equals(IValueType other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return Equals(Name, other.Name);
        }

        private readonly string _name;
        private readonly IValue _zero;
        private readonly IComparer<IValue> _comparer;
        private readonly IEqualityComparer<IValue> _equalityComparer;

        private readonly IConverter<IValue, decimal?> _converter;
        private readonly IConverter<IValue, object> _systemTypeConverter;
        private readonly Type _systemType;


        /// <summary>
        /// Mutable bag of constructor arguments; the constructor copies each field, so later
        /// changes to an Init do not affect a ValueType already built from it.
        /// </summary>
        public class Init
        {
            public string Name;
            public IValue Zero;
            public IComparer<IValue> Comparer;
            public IEqualityComparer<IValue> EqualityComparer;
            public IConverter<IValue, decimal?> Converter;
            public IConverter<IValue, object> SystemTypeConverter;
            public Type SystemType;
        }

        /// <summary>
        /// Marker for invalid results: Add, Subtract, Multiply and Negate all return this same
        /// instance, so once an operation reaches it, every result built on it stays incorrect.
        /// </summary>
        private class IncorrectValueSingleton : IValue
        {
            public IncorrectValueSingleton(IValueType valueType)
            {
                ValueType = valueType;
            }

            public bool Equals(IValue other)
            {
                // Equal only to itself by reference; any other value, even another value type's
                // IncorrectValue, is unequal.
                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return false;
            }

            public int CompareTo(IValue other)
            {
                // Returns 1 for any other value, null included, so from its own side it compares
                // greater than everything else.
                if (ReferenceEquals(this, other))
                {
                    return 0;
                }

                return 1;
            }

            public IValueType ValueType { get; }

            public IValue Add(IValue other)
            {
                return this;
            }

            public IValue Subtract(IValue other)
            {
                return this;
            }

            public IValue Multiply(decimal multiplier)
            {
                return this;
            }

            public bool IsZero()
            {
                // Always false, so zero checks treat it as a nonzero value.
                return false;
            }

            public string StringPresentation
            {
                get
                {
                    return @"Некорректное значение";
                }
            }

            public IValue Negate()
            {
                return this;
            }
        }
    }
}
