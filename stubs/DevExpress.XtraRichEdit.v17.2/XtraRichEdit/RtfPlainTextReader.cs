// Part of the stand-in for DevExpress.XtraRichEdit (DevExpress 17.2, not served here):
// takes the plain text out of RTF. Groups that hold no document text (font and colour tables,
// style sheet, document info, pictures, "\*" destinations) are skipped; \par and \line give
// "\r\n", \tab a tab, \'hh a byte of the document's code page (\ansicpg), \uN a Unicode
// character followed by \ucN fallback characters that are skipped.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.XtraRichEdit
{
    internal class RtfPlainTextReader
    {
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf",
            "footer", "footerl", "footerr", "footerf", "footnote", "listtable", "listoverridetable",
            "rsidtbl", "generator", "xmlnstbl", "themedata", "colorschememapping", "latentstyles",
            "datastore", "object", "filetbl", "revtbl", "pgdsctbl", "fldinst"
        };

        private readonly string _rtf;
        private readonly StringBuilder _text = new StringBuilder();
        private readonly List<byte> _pendingBytes = new List<byte>();
        private readonly Stack<GroupState> _groups = new Stack<GroupState>();
        private GroupState _state = new GroupState { FallbackLength = 1 };
        private Encoding _encoding = Encoding.GetEncoding(1252);
        private int _position;
        private int _charactersToSkip;

        private RtfPlainTextReader(string rtf)
        {
            _rtf = rtf;
        }

        public static string Read(string rtf)
        {
            if (rtf == null || !rtf.TrimStart().StartsWith("{\\rtf"))
                return string.Empty;
            return new RtfPlainTextReader(rtf).Read();
        }

        private string Read()
        {
            while (_position < _rtf.Length)
            {
                char current = _rtf[_position++];
                switch (current)
                {
                    case '{':
                        _groups.Push(_state);
                        _state = new GroupState { Skipped = _state.Skipped, FallbackLength = _state.FallbackLength, IsStart = true };
                        continue;
                    case '}':
                        FlushBytes();
                        _state = _groups.Count > 0 ? _groups.Pop() : _state;
                        continue;
                    case '\\':
                        ReadControl();
                        break;
                    case '\r':
                    case '\n':
                        break;
                    default:
                        AppendChar(current);
                        break;
                }
                _state.IsStart = false;
            }
            FlushBytes();
            return _text.ToString().TrimEnd('\r', '\n');
        }

        private void ReadControl()
        {
            if (_position >= _rtf.Length)
                return;
            char symbol = _rtf[_position];
            if (!IsAsciiLetter(symbol))
            {
                _position++;
                switch (symbol)
                {
                    case '\'':
                        ReadHexByte();
                        return;
                    case '*':
                        _state.Skipped = true;
                        return;
                    case '~':
                        AppendChar('\u00A0');
                        return;
                    case '_':
                        AppendChar('\u2011');
                        return;
                    case '\r':
                    case '\n':
                        AppendText("\r\n");
                        return;
                    case '\\':
                    case '{':
                    case '}':
                        AppendChar(symbol);
                        return;
                    default:
                        return;
                }
            }
            int start = _position;
            while (_position < _rtf.Length && IsAsciiLetter(_rtf[_position]))
                _position++;
            string word = _rtf.Substring(start, _position - start);
            int? parameter = null;
            int parameterStart = _position;
            if (_position < _rtf.Length && (_rtf[_position] == '-' || char.IsDigit(_rtf[_position])))
            {
                _position++;
                while (_position < _rtf.Length && char.IsDigit(_rtf[_position]))
                    _position++;
                parameter = int.Parse(_rtf.Substring(parameterStart, _position - parameterStart), CultureInfo.InvariantCulture);
            }
            if (_position < _rtf.Length && _rtf[_position] == ' ')
                _position++;
            HandleControlWord(word, parameter);
        }

        private void HandleControlWord(string word, int? parameter)
        {
            if (_state.IsStart && SkippedDestinations.Contains(word))
            {
                _state.Skipped = true;
                return;
            }
            switch (word)
            {
                case "ansicpg":
                    if (parameter.HasValue)
                        _encoding = Encoding.GetEncoding(parameter.Value);
                    break;
                case "uc":
                    _state.FallbackLength = parameter ?? 1;
                    break;
                case "u":
                    if (parameter.HasValue)
                    {
                        int code = parameter.Value < 0 ? parameter.Value + 65536 : parameter.Value;
                        AppendChar((char)code);
                        _charactersToSkip = _state.FallbackLength;
                    }
                    break;
                case "par":
                case "line":
                    AppendText("\r\n");
                    break;
                case "tab":
                    AppendChar('\t');
                    break;
                case "emdash":
                    AppendChar('\u2014');
                    break;
                case "endash":
                    AppendChar('\u2013');
                    break;
                case "bullet":
                    AppendChar('\u2022');
                    break;
                case "lquote":
                    AppendChar('\u2018');
                    break;
                case "rquote":
                    AppendChar('\u2019');
                    break;
                case "ldblquote":
                    AppendChar('\u201C');
                    break;
                case "rdblquote":
                    AppendChar('\u201D');
                    break;
            }
        }

        private void ReadHexByte()
        {
            if (_position + 2 > _rtf.Length)
                return;
            byte value;
            if (!byte.TryParse(_rtf.Substring(_position, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return;
            _position += 2;
            if (SkipFallbackCharacter() || _state.Skipped)
                return;
            _pendingBytes.Add(value);
        }

        private void AppendChar(char value)
        {
            if (SkipFallbackCharacter() || _state.Skipped)
                return;
            FlushBytes();
            _text.Append(value);
        }

        private void AppendText(string value)
        {
            _charactersToSkip = 0;
            if (_state.Skipped)
                return;
            FlushBytes();
            _text.Append(value);
        }

        /// <summary>True while the characters that stand in for the last \u character are still being passed over.</summary>
        private bool SkipFallbackCharacter()
        {
            if (_charactersToSkip <= 0)
                return false;
            _charactersToSkip--;
            return true;
        }

        private void FlushBytes()
        {
            if (_pendingBytes.Count == 0)
                return;
            _text.Append(_encoding.GetString(_pendingBytes.ToArray()));
            _pendingBytes.Clear();
        }

        private static bool IsAsciiLetter(char value)
        {
            return (value >= 'a' && value <= 'z') || (value >= 'A' && value <= 'Z');
        }

        private struct GroupState
        {
            public bool Skipped;
            public bool IsStart;
            public int FallbackLength;
        }
    }
}
