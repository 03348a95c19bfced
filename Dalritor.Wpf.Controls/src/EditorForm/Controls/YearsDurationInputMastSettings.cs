/*
 * Mask input handler for YearsDurationEdit that inserts typed text through the mask manager and,
 * when the field held no parsable duration beforehand, moves the caret further right afterwards.
 * It then updates the edit value and the display text, places the caret at the computed position,
 * and beeps on rejected input.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Mask.Native;
using DevExpress.Xpf.Editors.Validation.Native;
using Dalritor.DataStruct.Durations;
using NLog;
using Dalritor.Core.Logging;
using System;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    public class YearsDurationInputMastSettings : TextInputMaskSettings
    {
        public YearsDurationInputMastSettings(TextEditBase editor)
            : base(editor)
        {
        }

        private TextEdit OwnerEdit => (TextEdit)base.OwnerEdit;

        protected override void InsertText(string text)
        {
            var oldText = MaskManager.GetCurrentEditValue().ToString();

            // The old text and caret position are captured before Insert changes them.
            var oldValue = YearsDurationEdit.ConvertFromString(oldText);
            var oldSelectionStart = MaskManager.DisplaySelectionStart;
            var textInserted = MaskManager.Insert(text);
            var newSelectionStart = MaskManager.DisplaySelectionStart;

            if (oldValue == null)
            {
                var indexOfYears = oldText.IndexOf(YearsDurationEdit.YEARS_STR, StringComparison.InvariantCulture);
                var indexOfMonths = oldText.IndexOf(YearsDurationEdit.MONTHS_STR, StringComparison.InvariantCulture);
                var indexOfDays = oldText.IndexOf(YearsDurationEdit.DAYS_STR, StringComparison.InvariantCulture);

                // If the old text is the empty template " лет  месяцев  дней", the literals start
                // at 0, 5 and 14, so a caret at 3 moves one extra place and a caret at 10 moves
                // two.
                if (oldSelectionStart > indexOfYears && oldSelectionStart <= indexOfDays)
                {
                    newSelectionStart += 1;
                    if (oldSelectionStart > indexOfMonths)
                        newSelectionStart += 1;
                }
            }

            // The edit value is pushed only for an accepted insertion outside a local edit action;
            // the display text is refreshed in every case.
            UpdateEditor(textInserted && !IsInLocalEditAction, UpdateEditorSource.TextInput);
            if (textInserted && newSelectionStart != MaskManager.DisplaySelectionStart)
                Select(newSelectionStart, 0);
            if (!textInserted && OwnerEdit.MaskBeepOnError)
                BeepOnErrorHelper.Process();
        }

        void UpdateEditor(bool update, UpdateEditorSource updateSource)
        {
            if (update)
                UpdateEditValue(updateSource);
            EditStrategy.UpdateDisplayText();
        }

    }
}
