namespace Dalritor.Toir.Interfaces.Algorithm
{
    /// <summary>
    /// Note: see https://msdn.microsoft.com/en-us/library/ms229051.aspx
    /// </summary>
    public interface IConverter<TTarget, TSource>
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="source">The value produced by the binding source.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        TTarget Convert(TSource source);


        /// <summary>
        /// <para>Converts a value.</para>
        /// </summary>
        /// <param name="target">The value that is produced by the binding target.</param>
        /// <returns>
        /// <para>A converted value.</para>        
        /// </returns>
        TSource ConvertBack(TTarget target);
    }
}
