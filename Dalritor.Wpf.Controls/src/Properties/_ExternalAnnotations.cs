using System;

namespace Dalritor.Wpf.Controls.Properties
{
    /// <summary>
    ///   Indicates that the marked method builds string by format pattern and (optional) arguments. 
    ///   Parameter, which contains format string, should be given in constructor. 
    ///   Format string should be in <see cref="string.Format(string,object[])"/>-like form
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Specifies which parameter of an annotated method should be treated as format-string
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // The name of the parameter that holds the format string, given when the attribute is
            // applied.
            this.FormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c>
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute
    {
        /// <summary>
        /// Marker only; it carries no values and is read by analysis tools, not at run time.
        /// </summary>
        public CanBeNullAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the value of the marked type (or its derivatives)
    /// cannot be <c>null</c>
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute
    {
        /// <summary>
        /// Marker only; it carries no values, and the runtime does not enforce it.
        /// </summary>
        public NotNullAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the method is contained in a type that implements
    /// <c>System.ComponentModel.INotifyPropertyChanged</c> interface and this method
    /// is used to notify that some property value changed
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        /// <summary>
        /// This overload names the property parameter of the marked notify method.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            this.ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }

    /// <summary>
    /// ReSharper annotation for the Invoker parameter name functionality (ReSharper 2016.*).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        /// <summary>
        /// Marks a parameter that receives the name of the calling member; it holds no data.
        /// </summary>
        public InvokerParameterNameAttribute(){}
    }
}
