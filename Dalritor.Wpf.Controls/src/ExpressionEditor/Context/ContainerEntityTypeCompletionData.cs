/*
 * Completion entry for an entity type that is listed with a numeric level in front of it. The list
 * shows the level and filters on it, and choosing the entry inserts only that number. The class
 * extends the entity-type entry and reuses its icon, description, priority and TypeChecked flag.
 * It overrides Text, Complete and Content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    public class ContainerEntityTypeCompletionData : EntityTypeCompletionData
    {
        /// <summary>
        /// Set once in the constructor and used in three places: the first column of the row, the
        /// start of the filter text and the inserted text.
        /// </summary>
        private readonly int _level;


        public ContainerEntityTypeCompletionData(int level, EntityType type, bool typeChecked, IEntityIconTable entityIconTable) :
            base(type, typeChecked, entityIconTable)
        {
            _level = level;
        }


        /// <summary>
        /// The level goes in front of the base name-and-caption text; for example, level 2 with a
        /// type named Order and caption Orders gives "2 Order Orders".
        /// </summary>
        public override string Text => _level + " " + base.Text;

        public override void Complete(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICSharpCode.AvalonEdit.Document.ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // Only the bare level digits replace the typed segment, not the bracketed type name
            // that the base class would insert, so the filter text and the inserted text differ.
            textArea.Document.Replace(completionSegment, _level.ToString());
        }

        public override object Content
        {
            get
            {
                // A new three-column row is built on every read: the level (width 30), the type
                // name (150) and the italic caption (150). Every column turns bold when
                // TypeChecked is set, as in the base entry.
                return new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Children =
                                {
                                    new TextBlock()
                                    {
                                        Width = 30,
                                        Text = _level.ToString(),
                                        FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                    },
                                    new TextBlock
                                    {
                                        Width = 150,
                                        Text = Type.Name,
                                        FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        TextTrimming = TextTrimming.CharacterEllipsis,
                                        Margin = new Thickness(5, 0, 5, 0),
                                    },
                                    new TextBlock
                                    {
                                        Width = 150,
                                        Text = Type.GetCaption(),
                                        FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                                        FontStyle = FontStyles.Italic,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        TextTrimming = TextTrimming.CharacterEllipsis,
                                    }
                                }
                };
            }
        }
    }
}
