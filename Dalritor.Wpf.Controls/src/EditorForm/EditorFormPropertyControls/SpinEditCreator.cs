/*
 * Editor-form creator that supplies a DevExpress SpinEdit for numeric properties. When a property
 * or type is assigned, SetEditor first sets the allowed range from min/max metadata and, for int,
 * long, double and decimal, fixes the value type; for double and decimal it also narrows the range
 * and picks a display mask from precision and scale metadata. Values pass through EditValue
 * unchanged.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    public class SpinEditCreator : EditorFormControlCreator
    {
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new SpinEdit();
        }

        public override void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
        {
            // The property supplies the metadata and its PropertyType supplies the system type.
            SetEditor(editor, property, property.PropertyType);
            base.SetProperty(editor, property);
        }

        public override void SetType(FrameworkElement editor, EntityType entityType)
        {
            // The entity type serves both as the metadata source and as the type.
            SetEditor(editor, entityType, entityType);
            base.SetType(editor, entityType);
        }

        private void SetEditor(FrameworkElement editor, IObjectMetaPropertyProvider metaPropertyProvider, EntityType entityType)
        {
            var spinEdit = editor as SpinEdit;
            if (spinEdit != null)
            {
                spinEdit.AllowNullInput = true;
                var minValue = MinMaxMetaProperty.GetMinValue(metaPropertyProvider);
                // Without min or max metadata the range falls back to the full decimal range.
                var min = minValue != null ? Convert.ToDecimal(minValue) : decimal.MinValue;
                spinEdit.MinValue = min;

                var maxValue = MinMaxMetaProperty.GetMaxValue(metaPropertyProvider);
                var max = maxValue != null ? Convert.ToDecimal(maxValue) : decimal.MaxValue;
                spinEdit.MaxValue = max;

                // A byte type matches neither branch, so it keeps only the metadata range and null
                // input.
                if ((entityType.SystemType == typeof(int))
                    || (entityType.SystemType == typeof(long)))
                {
                    spinEdit.IsFloatValue = false;
                    spinEdit.EditValueType = entityType.SystemType;
                }

                if ((entityType.SystemType == typeof(double))
                    || (entityType.SystemType == typeof(decimal)))
                {
                    spinEdit.IsFloatValue = true;
                    spinEdit.EditValueType = entityType.SystemType;
                    // Digits before the decimal point: precision 10 with scale 2 gives 8, so the
                    // bound is 99,999,999 and the range becomes at most -99,999,999 to 99,999,999,
                    // further limited by any metadata bounds.
                    int wholePartLength = PrecisionMetaProperty.GetPrecision(metaPropertyProvider) - PrecisionMetaProperty.GetScale(metaPropertyProvider);
                    // Above 28 digits, 10 to that power would not fit in a decimal, so
                    // decimal.MaxValue is used instead.
                    var maxForPrecision = wholePartLength > 28 ? decimal.MaxValue : Convert.ToDecimal(Math.Pow(10, wholePartLength) - 1);
                    spinEdit.MaxValue = Math.Min(max, maxForPrecision);
                    spinEdit.MinValue = Math.Max(min, -maxForPrecision);
                    var scale = PrecisionMetaProperty.GetScale(metaPropertyProvider);
                    // Scale 0 uses mask d; otherwise the mask is g followed by the scale, for
                    // example g2 for scale 2.
                    if (scale == 0)
                    {
                        spinEdit.Mask = "d";
                    }
                    else
                    {
                        spinEdit.Mask = "g" + scale;
                    }
                }
            }
        }

        public override string Name =>
            "SpinEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property) =>
            CanUseForType(property.PropertyType);

        public override bool CanUseForType(EntityType entityType) =>
            entityType.Name != "Time" &&
            entityType.Name != "TimeSpan" &&
            !entityType.IsColorType() &&
            (entityType.SystemType == typeof(int) ||
                entityType.SystemType == typeof(long) ||
                entityType.SystemType == typeof(byte) ||
                entityType.SystemType == typeof(decimal) ||
                entityType.SystemType == typeof(double));

        public override void SetValue(FrameworkElement editor, object value)
        {
            // The editor must be a BaseEdit.
            var editValue = editor as BaseEdit;
            editValue.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var textEdit = editor as BaseEdit;
            return textEdit.EditValue;
        }
    }
}
