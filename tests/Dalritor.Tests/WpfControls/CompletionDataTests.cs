/*
 * Sets up a text area holding "1 + Ad" with the caret at its end, and builds a completion entry
 * for the AddDays date function with two named parameters. It then completes over the segment
 * covering the typed "Ad" and checks both the resulting text and where the caret lands.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    /// <summary>
    /// A chosen completion replaces the typed word in the editor's document (the AvalonEdit stand-in's
    /// TextDocument and caret, through the editor's own completion entries).
    /// </summary>
    public class CompletionDataTests
    {
        [Fact]
        public void ChosenFunction_ReplacesTheTypedWord_AndPutsTheCaretBetweenItsBrackets()
        {
            var textArea = new TextArea { Document = new TextDocument("1 + Ad") };
            // Offset 6 is the end of the six-character text "1 + Ad".
            textArea.Caret.Offset = 6;
            var addDays = ExpressionInfoItem.Create(DalritorExpression.RULE_dateTimeAddExpression, typeof(DateTimeAddDaysFunction),
                null, ExpressionCategory.Function, DalritorLexer.OP_DATETIME_ADDDAYS_LARGE,
                parameters: new List<ExpressionInfoItemParameter> { new ExpressionInfoItemParameter("Дата", null, (ExpressionType)null), new ExpressionInfoItemParameter("Дни", null, (ExpressionType)null) });

            // The segment starts at offset 4 and spans 2 characters, exactly the typed "Ad".
            new ExpressionInfoCompletionData("AddDays", true, addDays).Complete(textArea, new TextSegment { StartOffset = 4, Length = 2 }, null);

            Assert.Equal("1 + AddDays()", textArea.Document.Text);
            // Offset 12 is just after "1 + AddDays(", which is 4 + 7 + 1 characters, so the caret
            // sits between the brackets.
            Assert.Equal(12, textArea.Caret.Offset);
        }
    }
}
