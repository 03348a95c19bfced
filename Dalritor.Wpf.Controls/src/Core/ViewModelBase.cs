using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Dalritor.Wpf.Controls.Core
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged for a property and for the properties that
    /// depend on it.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty or null name tells bindings that every property has changed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(GetPropertyName(propertyExpression));
        }

        /// <summary>
        /// Stores the value and raises the change for the property and then for each dependent
        /// name; returns false and raises nothing when the value equals the stored one.
        /// </summary>
        protected bool SetPropertyValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null, params string[] dependentPropertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            foreach (var dependentPropertyName in dependentPropertyNames)
            {
                OnPropertyChanged(dependentPropertyName);
            }
            return true;
        }

        /// <summary>
        /// Stores the value and raises the change for each of the given names, in their order.
        /// </summary>
        protected bool SetPropertyValue<T>(ref T field, T value, params string[] names)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            foreach (var propertyName in names)
            {
                OnPropertyChanged(propertyName);
            }
            return true;
        }

        protected bool SetPropertyValue<T>(ref T field, T value, Expression<Func<T>> propertyExpression, params Expression<Func<object>>[] dependentPropertyExpressions)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(GetPropertyName(propertyExpression));
            foreach (var dependentPropertyExpression in dependentPropertyExpressions)
            {
                OnPropertyChanged(GetPropertyName(dependentPropertyExpression));
            }
            return true;
        }

        private static string GetPropertyName(LambdaExpression propertyExpression)
        {
            var body = propertyExpression.Body;
            // A value-type property read as object is wrapped in a conversion.
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression must read a property.", nameof(propertyExpression));
            }
            return member.Member.Name;
        }
    }
}
