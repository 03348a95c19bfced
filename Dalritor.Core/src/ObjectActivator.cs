namespace Dalritor.Core
{
    /// <summary>
    /// Represents a method that creates an object from given arguments.
    /// </summary>
    /// <param name="args">The arguments.</param>
    /// <returns>The created object.</returns>
    public delegate object ObjectActivator(params object[] args);

    /// <summary>
    /// Represents a method that creates an object of given type from given arguments.
    /// </summary>
    /// <typeparam name="T">Type of the created object.</typeparam>
    /// <param name="args">The arguments.</param>
    /// <returns>The created object.</returns>
    public delegate T ObjectActivator<out T>(params object[] args);
}
