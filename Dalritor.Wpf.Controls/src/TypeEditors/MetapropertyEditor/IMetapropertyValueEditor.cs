namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// An editor form of a meta-property value: the value is set before the form opens and read
    /// back when it is accepted.
    /// </summary>
    public interface IMetapropertyValueEditor<T>
    {
        T Value { get; set; }
    }
}
