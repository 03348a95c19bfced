namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Outcome of walking one path of the grammar over the tokens before the caret.
    /// </summary>
    public enum ProcessResult
    {
        /// <summary>The path does not fit the tokens; the next one is tried.</summary>
        Continue,

        /// <summary>The path fits the tokens read so far.</summary>
        Match,

        /// <summary>The caret was reached: the collected stack is final.</summary>
        Break
    }
}
