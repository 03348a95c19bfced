/*
 * Code-behind for a wizard page whose constructor passes the first/last-page flags to the base
 * page and loads the XAML. Its validation handler marks an editor's value critically invalid when
 * nothing is selected.
 */
using DevExpress.Xpf.Editors;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Controls.WizardHelper;

namespace Dalritor.Toir.Controls.InteractivePlans.AdditionalParametersSelect
{
    /// <summary>
    /// Интерактивная форма выбора критериев для отбора планируемых работ
    /// </summary>
    public partial class AdditionalParametersSelect2Form : WizardPageForm
    {
        //Конструктор класса.
        public AdditionalParametersSelect2Form(bool isFirstPage, bool isLastPage) : base(isFirstPage, isLastPage)
        {
            InitializeComponent();
        }

        // Проверяет, что выбран хотя бы один элемент
        private void BaseEdit_OnValidate(object sender, ValidationEventArgs e)
        {
            // A non-null value is read as a List<object>, so a null value and an empty list are
            // both rejected with the empty-value resource message as the error text.
            if (e.Value == null || ((System.Collections.Generic.List<object>) e.Value).Empty())
            {
                e.IsValid = false;
                e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                e.ErrorContent = Dalritor.Common.Resource.Properties.Resources.CaptionEditor_EmptyCaptionError;
            }
        }
    }
}
