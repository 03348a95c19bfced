using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Буфер обмена дерева фильтра.
    /// </summary>
    public static class ExpressionClipboard
    {
        /// <summary>
        /// Возникает при изменении текущего содержимого буфера обмена дерева фильтра.
        /// </summary>
        public static event Action<String> DataAdded;

        /// <summary>
        /// Grows with every copy and is never trimmed, so repeated copies of the same text stay as
        /// separate items; GetPaste removes the duplicates.
        /// </summary>
        private static readonly List<ClipboardItem> _clipboardData = new List<ClipboardItem>();
        private static readonly Object _lockObject = new Object();

        /// <summary>
        /// Копировать фильтр в буфер.
        /// </summary>
        /// <param name="expression">Фильтр.</param>
        public static void Copy(String expression, ExpressionType returnType)
        {
            // The handler runs while the lock is held, so a handler that blocks holds up every
            // other Copy and GetPaste call.
            lock (_lockObject)
            {
                _clipboardData.Add(new ClipboardItem(expression, returnType));
                if (DataAdded != null)
                {
                    DataAdded(expression);
                }
            }
        }

        /// <summary>
        /// Получить фильтры из буфера.
        /// </summary>
        /// <param name="entityTypes">Типы сущностей, для которых проверяется возможность вставки.</param>
        /// <param name="returnType">Типы сущностей, с которыми возможна вставка.</param>
        /// <returns>Фильтры из буфера с типами сущностей, с которыми возможна вставка.</returns>
        public static String[] GetPaste(EntityTypeContext entityTypes, ExpressionType returnType, IExpressionParsing expressionParsing, IExpressionValidator expressionValidator)
        {
            lock (_lockObject)
            {
                // Filtering and ToArray run inside the lock so a concurrent Copy cannot change the
                // list during enumeration; the caller gets a snapshot.
                return _clipboardData
                    .Where(it => it.AllowPaste(entityTypes, returnType, expressionParsing, expressionValidator))
                    .Select(it => it.Expression)
                    .Distinct()
                    .ToArray();
            }
        }

        private class ClipboardItem
        {
            private readonly ExpressionType _returnType;
            public ClipboardItem(String expression, ExpressionType returnType)
            {
                Expression = expression;
                _returnType = returnType;
            }

            public String Expression { get; private set; }


            public Boolean AllowPaste(EntityTypeContext entityTypes, ExpressionType returnType, IExpressionParsing expressionParsing, IExpressionValidator expressionValidator)
            {
                // An item qualifies only if its stored type shares at least one flag with the
                // requested type; a null request matches nothing.
                if (returnType == null || ExpressionType.IsEmpty(returnType & _returnType)) return false;
                Boolean isCorrect;
                // Parses and validates the text again against the target's entity types on each
                // call, so the same text may be pasteable in one place and not in another.
                expressionParsing.Parse(Expression, entityTypes, returnType, expressionValidator, out isCorrect);
                return isCorrect;
            }
        }
    }
}
