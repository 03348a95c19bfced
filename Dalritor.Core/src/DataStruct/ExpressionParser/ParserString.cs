/*
 * Moves a cursor over a fixed string for a hand-written parser. Callers peek with CurChar and
 * NextChar, advance with Move or SkipBlanks, and cut tokens with Substring from a remembered start
 * up to the cursor. Backup and Restore keep a single save point for trying a branch and rewinding.
 */
using System;

namespace Dalritor.Core.DataStruct.ExpressionParser
{
    [Obsolete]
    public class ParserString
    {
        private readonly string _text;
        private int _curPos;
        private int _backupPos;

        public ParserString(string text)
        {
            _text = text;
            _curPos = 0;
            _backupPos = 0;
        }

        public int Position => _curPos;

        public bool IsEnd => _curPos >= _text.Length;

        /// <summary>
        /// Past the end, both peeks yield '\0' instead of throwing, so scanning loops can test the
        /// character without checking IsEnd first.
        /// </summary>
        public char CurChar => IsEnd ? '\0' : _text[_curPos];

        public char NextChar => _curPos + 1 >= _text.Length ? '\0' : _text[_curPos + 1];

        public void SkipBlanks()
        {
            while (!IsEnd && char.IsWhiteSpace(CurChar)) _curPos++;
        }

        /// <summary>
        /// Only one save point exists; a second Backup overwrites the first.
        /// </summary>
        public void Backup()
        {
            _backupPos = _curPos;
        }

        public void Restore()
        {
            _curPos = _backupPos;
        }

        public bool IsBackup => _backupPos == _curPos;

        public string Substring(int startPos, int length)
        {
            return _text.Substring(startPos, length);
        }

        public string Substring(int startPos)
        {
            // Returns the text consumed since startPos; for example, start 3 and cursor 7 give
            // four characters.
            return _text.Substring(startPos, _curPos - startPos);
        }

        /// <summary>
        /// Передвинуться на один символ
        /// </summary>
        public void Move()
        {
            // There is no bounds check here; IsEnd and CurChar tolerate a cursor past the end.
            _curPos++;
        }

        /// <summary>
        /// Передвинуться на shift символов
        /// </summary>
        public void Move(int shift)
        {
            _curPos += shift;
        }

        /// <summary>
        /// Проверка начала строки
        /// </summary>
        public bool StartsWith(string start)
        {
            return _text.Substring(_curPos).StartsWith(start);
        }
    }
}
