/*
 * A user control that pairs an entity-type combo box with an expression text box. Assigning
 * EntityTypes fills the combo and selects its first item, which raises cmbType_ValueChanged; that
 * handler points the expression box at the chosen type and resets its filter. The three services
 * must be stored before InitializeComponent runs, because the designer code passes them to the
 * expression box's constructor.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    public partial class ExpressionByTypeSelector : UserControl
    {
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;

        public IEnumerable<EntityType> EntityTypes
        {
            set
            {
                cmbType.Items.Clear();
                foreach (var entit in value)
                    cmbType.Items.Add(entit);

                // The expression box stays disabled for an empty list, so no filter can be edited
                // until a type exists.
                expression.Enabled = false;
                if (cmbType.Items.Count > 0)
                {
                    cmbType.SelectedIndex = 0;

                    expression.Enabled = true;
                }
            }
        }

        public EntityType SelectedType
        {
            // Dereferences SelectedItem directly, so reading this with nothing selected throws a
            // NullReferenceException.
            get { return (EntityType)cmbType.SelectedItem.DataValue; }
        }

        public Expression Filter
        {
            get { return expression.Filter; }
            set { expression.Filter = value; }
        }

        /// <summary>
        /// Тип данных выражения
        /// </summary>
        public Type ReturnType
        {
            set { expression.ReturnType = value; }
        }

        public ExpressionByTypeSelector(
            IDataStructService dataStructService, 
            IExpressionEditorFactory expressionEditorFactory, 
            IExpressionConverter expressionConverter)
        {
            _dataStructService = dataStructService;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionConverter = expressionConverter;

            InitializeComponent();
            expression.Label = Resources.MapControl_FilterLabel;
        }

        private void cmbType_ValueChanged(object sender, EventArgs e)
        {
            if (cmbType.SelectedItem == null)
                return;

            var selectedType = (EntityType)cmbType.SelectedItem.DataValue;

            expression.EntityType = selectedType;
            // Any filter written against the previous type is discarded on every type change,
            // including the first selection made by EntityTypes.
            expression.Filter = Expression.Empty;
        }
    }
}
