// Part of the stand-in for DevExpress.Data.Filtering (DevExpress 17.2, not served here):
// reads criteria text into a CriteriaOperator tree.
//   or         := and ( ("Or" | "||") and )*
//   and        := not ( ("And" | "&&") not )*
//   not        := ("Not" | "!") not | comparison
//   comparison := additive [ ("=" | "==" | "<>" | "!=" | "<" | ">" | "<=" | ">=") additive | "Is" ["Not"] "Null" ]
//   additive   := multiplicative ( ("+" | "-") multiplicative )*
//   multiplicative := unary ( ("*" | "/" | "%") unary )*
//   unary      := ("-" | "+") unary | primary
//   primary    := number | 'text' | #date# | True | False | Null | ? | [Property] | Function(args) | Property | "(" or ")"
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal class CriteriaParser
    {
        private readonly string _text;
        private readonly object[] _parameters;
        private int _position;
        private int _parameterIndex;

        public CriteriaParser(string text, object[] parameters)
        {
            _text = text;
            _parameters = parameters ?? new object[0];
        }

        public CriteriaOperator ParseAll()
        {
            CriteriaOperator result = ParseOr();
            SkipSpaces();
            if (_position < _text.Length)
                throw Error("unexpected '" + _text.Substring(_position) + "'");
            return result;
        }

        private CriteriaOperator ParseOr()
        {
            var operands = new List<CriteriaOperator> { ParseAnd() };
            while (TryKeyword("Or") || TrySymbol("||"))
                operands.Add(ParseAnd());
            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.Or, operands.ToArray());
        }

        private CriteriaOperator ParseAnd()
        {
            var operands = new List<CriteriaOperator> { ParseNot() };
            while (TryKeyword("And") || TrySymbol("&&"))
                operands.Add(ParseNot());
            return operands.Count == 1 ? operands[0] : new GroupOperator(GroupOperatorType.And, operands.ToArray());
        }

        private CriteriaOperator ParseNot()
        {
            if (TryKeyword("Not") || (!PeekSymbol("!=") && TrySymbol("!")))
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        private CriteriaOperator ParseComparison()
        {
            CriteriaOperator left = ParseAdditive();
            if (TryKeyword("Is"))
            {
                bool negated = TryKeyword("Not");
                if (!TryKeyword("Null"))
                    throw Error("'Null' expected after 'Is'");
                var isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return negated ? new UnaryOperator(UnaryOperatorType.Not, isNull) : (CriteriaOperator)isNull;
            }
            BinaryOperatorType operatorType;
            // Only these comparison signs are read; the In and Between forms of the DevExpress
            // criteria language are not, so text using them ends in an error here.
            if (TrySymbol("<=")) operatorType = BinaryOperatorType.LessOrEqual;
            else if (TrySymbol(">=")) operatorType = BinaryOperatorType.GreaterOrEqual;
            else if (TrySymbol("<>") || TrySymbol("!=")) operatorType = BinaryOperatorType.NotEqual;
            else if (TrySymbol("==") || TrySymbol("=")) operatorType = BinaryOperatorType.Equal;
            else if (TrySymbol("<")) operatorType = BinaryOperatorType.Less;
            else if (TrySymbol(">")) operatorType = BinaryOperatorType.Greater;
            else return left;
            return new BinaryOperator(left, ParseAdditive(), operatorType);
        }

        private CriteriaOperator ParseAdditive()
        {
            CriteriaOperator left = ParseMultiplicative();
            while (true)
            {
                if (TrySymbol("+"))
                    left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (TrySymbol("-"))
                    left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else
                    return left;
            }
        }

        private CriteriaOperator ParseMultiplicative()
        {
            CriteriaOperator left = ParseUnary();
            while (true)
            {
                if (TrySymbol("*"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (TrySymbol("/"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (TrySymbol("%"))
                    left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else
                    return left;
            }
        }

        private CriteriaOperator ParseUnary()
        {
            if (TrySymbol("-"))
                return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            if (TrySymbol("+"))
                return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
            return ParsePrimary();
        }

        private CriteriaOperator ParsePrimary()
        {
            SkipSpaces();
            if (_position >= _text.Length)
                throw Error("unexpected end of text");
            char current = _text[_position];
            if (current == '(')
            {
                _position++;
                CriteriaOperator inner = ParseOr();
                Expect(")");
                return inner;
            }
            // A bracketed name ends at the first ']' and always becomes a plain property; the
            // DevExpress collection forms such as [Orders][].Count() are not understood by this
            // stub.
            if (current == '[')
            {
                int end = _text.IndexOf(']', _position);
                if (end < 0)
                    throw Error("']' expected");
                string name = _text.Substring(_position + 1, end - _position - 1);
                _position = end + 1;
                return new OperandProperty(name);
            }
            if (current == '\'')
                return new OperandValue(ReadString());
            if (current == '#')
            {
                int end = _text.IndexOf('#', _position + 1);
                if (end < 0)
                    throw Error("'#' expected");
                string dateText = _text.Substring(_position + 1, end - _position - 1);
                _position = end + 1;
                return new OperandValue(DateTime.Parse(dateText, CultureInfo.InvariantCulture));
            }
            // A bare '?' takes the next given parameter as a constant; the named form ?Name, which
            // DevExpress reads as an OperandParameter, is not read here.
            if (current == '?')
            {
                _position++;
                if (_parameterIndex >= _parameters.Length)
                    throw Error("no value given for parameter " + (_parameterIndex + 1));
                return new OperandValue(_parameters[_parameterIndex++]);
            }
            if (char.IsDigit(current) || (current == '.' && _position + 1 < _text.Length && char.IsDigit(_text[_position + 1])))
                return new OperandValue(ReadNumber());
            if (char.IsLetter(current) || current == '_')
            {
                string name = ReadIdentifier();
                if (string.Equals(name, "True", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(true);
                if (string.Equals(name, "False", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(false);
                if (string.Equals(name, "Null", StringComparison.OrdinalIgnoreCase))
                    return new OperandValue(null);
                if (TrySymbol("("))
                    return ParseFunction(name);
                return new OperandProperty(name);
            }
            throw Error("unexpected '" + current + "'");
        }

        private CriteriaOperator ParseFunction(string name)
        {
            FunctionOperatorType functionType;
            // Only functions in this stub's short FunctionOperatorType list are accepted, so a
            // call that DevExpress knows, such as Contains or Now, fails here with an
            // unknown-function error.
            if (!Enum.TryParse(name, true, out functionType) || !Enum.IsDefined(typeof(FunctionOperatorType), functionType))
                throw Error("unknown function '" + name + "'");
            var arguments = new List<CriteriaOperator>();
            if (!TrySymbol(")"))
            {
                do
                {
                    arguments.Add(ParseOr());
                }
                while (TrySymbol(","));
                Expect(")");
            }
            return new FunctionOperator(functionType, arguments.ToArray());
        }

        private string ReadString()
        {
            var builder = new StringBuilder();
            _position++;
            while (true)
            {
                if (_position >= _text.Length)
                    throw Error("closing quote expected");
                char current = _text[_position++];
                if (current == '\'')
                {
                    if (_position < _text.Length && _text[_position] == '\'')
                    {
                        builder.Append('\'');
                        _position++;
                        continue;
                    }
                    return builder.ToString();
                }
                builder.Append(current);
            }
        }

        private object ReadNumber()
        {
            int start = _position;
            while (_position < _text.Length && (char.IsDigit(_text[_position]) || _text[_position] == '.'))
                _position++;
            if (_position < _text.Length && (_text[_position] == 'e' || _text[_position] == 'E'))
            {
                _position++;
                if (_position < _text.Length && (_text[_position] == '+' || _text[_position] == '-'))
                    _position++;
                while (_position < _text.Length && char.IsDigit(_text[_position]))
                    _position++;
            }
            string number = _text.Substring(start, _position - start);
            char suffix = _position < _text.Length ? char.ToLowerInvariant(_text[_position]) : '\0';
            switch (suffix)
            {
                case 'm':
                    _position++;
                    return decimal.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
                case 'f':
                    _position++;
                    return float.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
                case 'l':
                    _position++;
                    return long.Parse(number, CultureInfo.InvariantCulture);
            }
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
                return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
            int intValue;
            if (int.TryParse(number, NumberStyles.None, CultureInfo.InvariantCulture, out intValue))
                return intValue;
            return long.Parse(number, NumberStyles.None, CultureInfo.InvariantCulture);
        }

        private string ReadIdentifier()
        {
            int start = _position;
            while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_' || _text[_position] == '.'))
                _position++;
            return _text.Substring(start, _position - start);
        }

        private bool TryKeyword(string keyword)
        {
            SkipSpaces();
            int end = _position + keyword.Length;
            if (end > _text.Length || string.Compare(_text, _position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            if (end < _text.Length && (char.IsLetterOrDigit(_text[end]) || _text[end] == '_'))
                return false;
            _position = end;
            return true;
        }

        private bool PeekSymbol(string symbol)
        {
            SkipSpaces();
            return string.CompareOrdinal(_text, _position, symbol, 0, symbol.Length) == 0;
        }

        private bool TrySymbol(string symbol)
        {
            if (!PeekSymbol(symbol))
                return false;
            _position += symbol.Length;
            return true;
        }

        private void Expect(string symbol)
        {
            if (!TrySymbol(symbol))
                throw Error("'" + symbol + "' expected");
        }

        private void SkipSpaces()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
                _position++;
        }

        private FormatException Error(string message)
        {
            // Parse errors are a FormatException in this stub, whereas DevExpress throws its own
            // CriteriaParserException.
            return new FormatException("Criteria text '" + _text + "' at position " + _position + ": " + message + ".");
        }
    }
}
