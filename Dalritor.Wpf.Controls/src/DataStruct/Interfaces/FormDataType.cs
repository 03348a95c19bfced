/*
 * Three kinds of form data, Form, Desktop and Report, which IEntityCommandContext carries as
 * FormDataType.
 */
namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public enum FormDataType
    {
		Form,
		Desktop,
		Report
	}
}
