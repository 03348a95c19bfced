/*
 * Moves keyboard focus and text selection inside a DevExpress grid and the editors hosted in its
 * cells. MoveFocusToNextCell steps to the neighbouring cell and wraps to the opposite end when the
 * grid cannot move further. The other public methods look up a DischargeEdit, DateEdit or TextEdit
 * ancestor of the focused visual and return false when none is found. The TextEdit path splits the
 * Mask into literal separators and the editor's Text into editable ranges, then selects the range
 * after the one holding the caret.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Dalritor.Toir.Controls.ValueEditors;
using Dalritor.Wpf.Controls.Extensions;

namespace Dalritor.Toir.Controls.Helpers
{
    internal static class GridControlNavigationHelper
    {
        /// <summary>
        /// The focused row handle and current column are recorded first, because comparing them
        /// after the move is the only way to tell whether the grid actually moved.
        /// </summary>
        public static void MoveFocusToNextCell(GridViewBase gridViewBase, bool backwards)
        {
            var grid = gridViewBase.Grid;
            var rowHandle = gridViewBase.FocusedRowHandle;
            var column = grid.CurrentColumn;

            if (backwards)
            {
                gridViewBase.MovePrevCell();
            }
            else
            {
                gridViewBase.MoveNextCell();
            }

            // A change in either value means an ordinary step happened, so no wrap-around is
            // needed.
            if (column != grid.CurrentColumn || rowHandle != gridViewBase.FocusedRowHandle)
            {
                return;
            }

            // If we are at the edge, loop around
            do
            {
                // Each pass records the position and then steps the opposite way, stopping once a
                // step no longer changes it. Going forwards from the last cell, for example, this
                // repeats MovePrevCell until focus rests on the first cell.
                rowHandle = gridViewBase.FocusedRowHandle;
                column = grid.CurrentColumn;
                if (backwards)
                {
                    gridViewBase.MoveNextCell();
                }
                else
                {
                    gridViewBase.MovePrevCell();
                }
            } while (rowHandle != gridViewBase.FocusedRowHandle || column != grid.CurrentColumn);
        }

        /// <summary>
        /// The search depth is passed through to GetAncestor. The result is false when there is no
        /// DischargeEdit ancestor, and otherwise it is whatever that editor's
        /// MoveFocusToNextInnerEditor returns.
        /// </summary>
        public static bool MoveFocusToNextInnerEditorOfAncestorOfDischargeEditType(
            Visual innerUIElement, bool backwards = false, uint? maxDepthOfSearchForAncestor = null)
        {
            var ancestor = innerUIElement.GetAncestor<DischargeEdit>(maxDepthOfSearchForAncestor);
            return ancestor != null && ancestor.MoveFocusToNextInnerEditor(backwards);
        }

        public static bool SendKeyRightIfInDateEdit(
            Visual innerUIElement, uint? maxDepthOfSearchForAncestor = null)
        {
            var ancestor = innerUIElement.GetAncestor<DateEdit>(maxDepthOfSearchForAncestor);
            if (ancestor == null)
            {
                return false;
            }
            // A Right key press is simulated as a preview key-down followed by a key-up, pushed
            // through the current InputManager so that the DateEdit handles it like real keyboard
            // input.
            var keypressDown =
                new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Right)
                {
                    RoutedEvent = Keyboard.PreviewKeyDownEvent
                };
            InputManager.Current.ProcessInput(keypressDown);
            var keypressUp =
                new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Right)
                {
                    RoutedEvent = Keyboard.PreviewKeyUpEvent
                };
            InputManager.Current.ProcessInput(keypressUp);
            return true;
        }

        public static bool MoveFocusToNextEditRangeOfAncestorOfTextEditType(Visual innerUIElement, uint? maxDepthOfSearchForAncestor = null)
        {
            var ancestor = innerUIElement.GetAncestor<TextEdit>(maxDepthOfSearchForAncestor);
            if (ancestor == null)
            {
                return false;
            }

            // Both sequences are materialised with ToList because GetStaticParts and GetEditRanges
            // are lazy iterators.
            var staticParts = GetStaticParts(ancestor.Mask).ToList();
            var ranges = GetEditRanges(ancestor.Text, staticParts).ToList();

            var nextRange = GetNextRange(ancestor.CaretIndex, ranges);
            if (nextRange == null)
            {
                return false;
            }
            // Range ends are inclusive indexes, so one is added to get the length. The range (3,4)
            // selects two characters.
            ancestor.Select(nextRange.Item1, nextRange.Item2 - nextRange.Item1 + 1);
            return true;
        }

        /// <summary>
        /// Returns the range that follows the first range whose inclusive bounds contain the caret.
        /// It returns null when no range contains the caret or the containing range is the last
        /// one.
        /// </summary>
        private static Tuple<int, int> GetNextRange(int caretIndex, IEnumerable<Tuple<int, int>> ranges)
        {
            var needToTaken = false;

            foreach (var range in ranges)
            {
                if (needToTaken)
                {
                    return range;
                }

                if (range.Item1 <= caretIndex && range.Item2 >= caretIndex)
                {
                    needToTaken = true;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the text from beg, finding each literal in order. For "12-34" with literal "-", it
        /// yields (0,2) and then the tail (3,4).
        /// </summary>
        private static IEnumerable<Tuple<int, int>> GetEditRanges(string value, IEnumerable<string> staticParts)
        {
            var beg = 0;
            foreach (var staticPart in staticParts)
            {
                var pos = value.IndexOf(staticPart, beg, StringComparison.Ordinal);
                // A literal that is not found (-1) or sits at index 0 yields no range and leaves
                // beg unchanged.
                if (pos <= 0)
                {
                    continue;
                }
                yield return Tuple.Create(beg, pos);
                beg = pos + staticPart.Length;
            }
            // Any text after the last matched literal becomes a final range ending at the last
            // character.
            if (value != null && beg < value.Length)
            {
                yield return Tuple.Create(beg, value.Length - 1);
            }
        }

        /// <summary>
        /// Scans the mask and collects runs of characters outside (...) and {...} groups as literal
        /// parts. For "(\d\d)-(\d\d)" it yields just "-".
        /// </summary>
        private static IEnumerable<string> GetStaticParts(string regex)
        {
            var result = "";

            var brackets =
                new[]
                {
                    new {Begin = '(', End = ')'},
                    new {Begin = '{', End = '}'}
                };
            // Assigning First() gives the variable the array's anonymous element type, and the
            // following null assignment then means "not inside a group".
            var lastBracket = brackets.First();
            lastBracket = null;
            var prevIsEscapeSymbol = false;

            foreach (var sym in regex)
            {
                // Inside a group every character is skipped until that group's closing character.
                // Nesting is not tracked.
                if (lastBracket != null)
                {
                    if (lastBracket.End.Equals(sym))
                    {
                        lastBracket = null;
                    }
                    continue;
                }
                // Outside a group, a backslash and the character it escapes are both dropped from
                // the literal text.
                if (prevIsEscapeSymbol)
                {
                    prevIsEscapeSymbol = false;
                    continue;
                }
                if (sym == '\\')
                {
                    prevIsEscapeSymbol = true;
                    continue;
                }
                foreach (var bracket in brackets)
                {
                    if (!bracket.Begin.Equals(sym))
                    {
                        continue;
                    }
                    // An opening bracket ends the current literal run, so the run is emitted
                    // before the group starts.
                    if (!string.IsNullOrEmpty(result))
                    {
                        yield return result;
                        result = "";
                    }
                    lastBracket = bracket;
                    break;
                }
                if (lastBracket == null)
                {
                    result += sym;
                }
            }
            // A trailing literal run is yielded only if it is non-empty.
            if (string.IsNullOrEmpty(result))
            {
                yield break;
            }
            yield return result;
        }
    }
}
