// Stand-in for DevExpress.Data.Filtering.Helpers.ExpressionEvaluator (DevExpress 17.2, not served here):
// computes a criteria/formula text for one row, reading the row's properties through the given descriptors.
// Null in, null out for arithmetic; numbers are widened to the wider of int, long, double and decimal.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>
    /// Evaluates the parsed criteria tree for one row by walking it recursively: constants and row
    /// properties are the leaves, and unary, binary, group and function nodes combine what their
    /// children give back. The node kinds handled are only those named in the switch below, and any
    /// other kind of node throws NotSupportedException in this stub, unlike DevExpress, whose
    /// evaluator also computes further operators such as In and Between.
    /// </summary>
    public class ExpressionEvaluator
    {
        private readonly PropertyDescriptorCollection _descriptors;
        private readonly CriteriaOperator _criteria;

        public ExpressionEvaluator(PropertyDescriptorCollection descriptors, string criteria)
            : this(descriptors, CriteriaOperator.Parse(criteria))
        {
        }

        public ExpressionEvaluator(PropertyDescriptorCollection descriptors, CriteriaOperator criteria)
        {
            _descriptors = descriptors;
            _criteria = criteria;
        }

        public object Evaluate(object row)
        {
            return _criteria == null ? null : Evaluate(_criteria, row);
        }

        private object Evaluate(CriteriaOperator criteria, object row)
        {
            switch (criteria)
            {
                case OperandValue value:
                    return value.Value;
                case OperandProperty property:
                    return ReadProperty(property.PropertyName, row);
                case UnaryOperator unary:
                    return EvaluateUnary(unary, row);
                case BinaryOperator binary:
                    return EvaluateBinary(binary.OperatorType, Evaluate(binary.LeftOperand, row), Evaluate(binary.RightOperand, row));
                case GroupOperator group:
                    return group.OperatorType == GroupOperatorType.And
                        ? group.Operands.All(operand => ToBoolean(Evaluate(operand, row)))
                        : group.Operands.Any(operand => ToBoolean(Evaluate(operand, row)));
                case FunctionOperator function:
                    return EvaluateFunction(function, row);
                default:
                    throw new NotSupportedException("Criteria operator " + criteria.GetType().Name + " is not supported.");
            }
        }

        private object ReadProperty(string name, object row)
        {
            PropertyDescriptor descriptor = _descriptors.Find(name, true);
            if (descriptor == null)
                throw new ArgumentException("The property '" + name + "' is not found.");
            object value = descriptor.GetValue(row);
            return value is DBNull ? null : value;
        }

        private object EvaluateUnary(UnaryOperator unary, object row)
        {
            object operand = Evaluate(unary.Operand, row);
            switch (unary.OperatorType)
            {
                case UnaryOperatorType.Not:
                    return !ToBoolean(operand);
                case UnaryOperatorType.IsNull:
                    return operand == null;
                case UnaryOperatorType.Plus:
                    return operand;
                default:
                    return operand == null ? null : EvaluateBinary(BinaryOperatorType.Minus, 0, operand);
            }
        }

        private static object EvaluateBinary(BinaryOperatorType operatorType, object left, object right)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Equal:
                    return AreEqual(left, right);
                case BinaryOperatorType.NotEqual:
                    return !AreEqual(left, right);
                case BinaryOperatorType.Greater:
                    return left != null && right != null && Compare(left, right) > 0;
                case BinaryOperatorType.Less:
                    return left != null && right != null && Compare(left, right) < 0;
                case BinaryOperatorType.GreaterOrEqual:
                    return left != null && right != null && Compare(left, right) >= 0;
                case BinaryOperatorType.LessOrEqual:
                    return left != null && right != null && Compare(left, right) <= 0;
            }
            if (left == null || right == null)
                return null;
            if (operatorType == BinaryOperatorType.Plus && (left is string || right is string))
                return Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
            switch (GetNumericKind(left, right))
            {
                case TypeCode.Decimal:
                    return Calculate(operatorType, Convert.ToDecimal(left, CultureInfo.InvariantCulture), Convert.ToDecimal(right, CultureInfo.InvariantCulture));
                case TypeCode.Double:
                    return Calculate(operatorType, Convert.ToDouble(left, CultureInfo.InvariantCulture), Convert.ToDouble(right, CultureInfo.InvariantCulture));
                case TypeCode.Int64:
                    return Calculate(operatorType, Convert.ToInt64(left, CultureInfo.InvariantCulture), Convert.ToInt64(right, CultureInfo.InvariantCulture));
                default:
                    return Calculate(operatorType, Convert.ToInt32(left, CultureInfo.InvariantCulture), Convert.ToInt32(right, CultureInfo.InvariantCulture));
            }
        }

        private static object Calculate(BinaryOperatorType operatorType, decimal left, decimal right)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Plus: return left + right;
                case BinaryOperatorType.Minus: return left - right;
                case BinaryOperatorType.Multiply: return left * right;
                case BinaryOperatorType.Divide: return left / right;
                default: return left % right;
            }
        }

        private static object Calculate(BinaryOperatorType operatorType, double left, double right)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Plus: return left + right;
                case BinaryOperatorType.Minus: return left - right;
                case BinaryOperatorType.Multiply: return left * right;
                case BinaryOperatorType.Divide: return left / right;
                default: return left % right;
            }
        }

        private static object Calculate(BinaryOperatorType operatorType, long left, long right)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Plus: return left + right;
                case BinaryOperatorType.Minus: return left - right;
                case BinaryOperatorType.Multiply: return left * right;
                case BinaryOperatorType.Divide: return left / right;
                default: return left % right;
            }
        }

        private static object Calculate(BinaryOperatorType operatorType, int left, int right)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Plus: return left + right;
                case BinaryOperatorType.Minus: return left - right;
                case BinaryOperatorType.Multiply: return left * right;
                case BinaryOperatorType.Divide: return left / right;
                default: return left % right;
            }
        }

        /// <summary>
        /// The type two numbers are computed in: decimal, then double, then long, then int.
        /// A value that is not a number (a numeric text, say) is taken as double.
        /// </summary>
        private static TypeCode GetNumericKind(params object[] values)
        {
            var kinds = values.Select(value => GetNumericKind(Type.GetTypeCode(value.GetType()))).ToList();
            if (kinds.Contains(TypeCode.Decimal))
                return TypeCode.Decimal;
            if (kinds.Contains(TypeCode.Double))
                return TypeCode.Double;
            if (kinds.Contains(TypeCode.Int64))
                return TypeCode.Int64;
            return TypeCode.Int32;
        }

        private static TypeCode GetNumericKind(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                    return TypeCode.Int32;
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return TypeCode.Int64;
                case TypeCode.Decimal:
                    return TypeCode.Decimal;
                default:
                    return TypeCode.Double;
            }
        }

        private static bool IsNumber(object value)
        {
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        private static bool AreEqual(object left, object right)
        {
            if (left == null || right == null)
                return left == null && right == null;
            return Compare(left, right) == 0;
        }

        private static int Compare(object left, object right)
        {
            if (IsNumber(left) && IsNumber(right))
            {
                switch (GetNumericKind(left, right))
                {
                    case TypeCode.Decimal:
                        return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
                    case TypeCode.Double:
                        return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
                    default:
                        return Convert.ToInt64(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(right, CultureInfo.InvariantCulture));
                }
            }
            if (left is string || right is string)
                return string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
            if (left.GetType() != right.GetType() && right is IConvertible)
                right = Convert.ChangeType(right, left.GetType(), CultureInfo.InvariantCulture);
            var comparable = left as IComparable;
            if (comparable == null)
                return Equals(left, right) ? 0 : throw new InvalidOperationException("Values of type " + left.GetType().Name + " cannot be compared.");
            return comparable.CompareTo(right);
        }

        private static bool ToBoolean(object value)
        {
            return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private object EvaluateFunction(FunctionOperator function, object row)
        {
            List<CriteriaOperator> operands = function.Operands;
            if (function.OperatorType == FunctionOperatorType.Iif)
            {
                // Iif(condition1, value1, condition2, value2, ..., otherwise): only the chosen
                // branch is computed.
                if (operands.Count < 3 || operands.Count % 2 == 0)
                    throw new ArgumentException("Iif takes an odd number of arguments, at least three.");
                for (int i = 0; i < operands.Count - 1; i += 2)
                {
                    if (ToBoolean(Evaluate(operands[i], row)))
                        return Evaluate(operands[i + 1], row);
                }
                return Evaluate(operands[operands.Count - 1], row);
            }
            object[] arguments = operands.Select(operand => Evaluate(operand, row)).ToArray();
            switch (function.OperatorType)
            {
                case FunctionOperatorType.IsNull:
                    return arguments.Length == 1 ? arguments[0] == null : (object)(arguments[0] ?? arguments[1]);
                case FunctionOperatorType.IsNullOrEmpty:
                    return string.IsNullOrEmpty(Convert.ToString(arguments[0], CultureInfo.InvariantCulture));
                case FunctionOperatorType.Concat:
                    return string.Concat(arguments.Select(argument => Convert.ToString(argument, CultureInfo.InvariantCulture)));
            }
            if (arguments.Any(argument => argument == null))
                return null;
            switch (function.OperatorType)
            {
                case FunctionOperatorType.Abs:
                    return arguments[0] is decimal ? Math.Abs((decimal)arguments[0]) : (object)Math.Abs(ToDouble(arguments[0]));
                case FunctionOperatorType.Round:
                    int digits = arguments.Length > 1 ? Convert.ToInt32(arguments[1], CultureInfo.InvariantCulture) : 0;
                    return arguments[0] is decimal ? Math.Round((decimal)arguments[0], digits) : (object)Math.Round(ToDouble(arguments[0]), digits);
                case FunctionOperatorType.Floor:
                    return arguments[0] is decimal ? Math.Floor((decimal)arguments[0]) : (object)Math.Floor(ToDouble(arguments[0]));
                case FunctionOperatorType.Ceiling:
                    return arguments[0] is decimal ? Math.Ceiling((decimal)arguments[0]) : (object)Math.Ceiling(ToDouble(arguments[0]));
                case FunctionOperatorType.Sqr:
                    return Math.Sqrt(ToDouble(arguments[0]));
                case FunctionOperatorType.Power:
                    return Math.Pow(ToDouble(arguments[0]), ToDouble(arguments[1]));
                case FunctionOperatorType.Exp:
                    return Math.Exp(ToDouble(arguments[0]));
                case FunctionOperatorType.Log:
                    return arguments.Length > 1 ? Math.Log(ToDouble(arguments[0]), ToDouble(arguments[1])) : Math.Log(ToDouble(arguments[0]));
                case FunctionOperatorType.Max:
                    return Compare(arguments[0], arguments[1]) >= 0 ? arguments[0] : arguments[1];
                case FunctionOperatorType.Min:
                    return Compare(arguments[0], arguments[1]) <= 0 ? arguments[0] : arguments[1];
                case FunctionOperatorType.Len:
                    return Convert.ToString(arguments[0], CultureInfo.InvariantCulture).Length;
                case FunctionOperatorType.Upper:
                    return Convert.ToString(arguments[0], CultureInfo.InvariantCulture).ToUpper(CultureInfo.CurrentCulture);
                case FunctionOperatorType.Lower:
                    return Convert.ToString(arguments[0], CultureInfo.InvariantCulture).ToLower(CultureInfo.CurrentCulture);
                default:
                    return Convert.ToString(arguments[0], CultureInfo.InvariantCulture).Trim();
            }
        }

        private static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
