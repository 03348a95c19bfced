/*
 * Completion entry for a single entity rather than a type. Choosing it writes the entity's UID
 * into the editor, followed by a slash and the type name unless the entry was built with
 * insertOnlyGuid. The list row shows the entity's display string, its UID and its type caption.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    public class EntityCompletionData : ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData
    {
        private readonly IEntity _entity;
        /// <summary>
        /// When true, Complete inserts just the UID with no "/type name" suffix. It defaults to
        /// false in the constructor.
        /// </summary>
        private readonly bool _insertOnlyGuid;
        public EntityCompletionData(IEntity entity, bool insertOnlyGuid = false)
        {
            _entity = entity;
            _insertOnlyGuid = insertOnlyGuid;
        }

        public void Complete(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICSharpCode.AvalonEdit.Document.ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            if (!_insertOnlyGuid)
                textArea.Document.Replace(completionSegment, _entity.UID + "/" + _entity.EntityType.Name);
            else
                textArea.Document.Replace(completionSegment, _entity.UID.ToString());
        }
        public System.Windows.Media.ImageSource Image => _entity.IconImageSource;
        /// <summary>
        /// The filter text joins the UID and the entity's ToString with a space, so either one can
        /// be typed to narrow the list.
        /// </summary>
        public string Text => _entity.UID + " " + _entity;

        public object Content
        {
            get
            {
                // A new row is built on every read, with three fixed-width columns: the display
                // string (250), the UID in italics (250) and the type caption (150). Long values
                // are cut with an ellipsis.
                return new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Children =
                    {
                        new TextBlock
                        {
                            Width = 250,
                            Text = _entity.ToString(),
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                        },
                        new TextBlock
                        {
                            Width = 250,
                            Text = _entity.UID.ToString(),
                            FontStyle = FontStyles.Italic,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                            Margin = new Thickness(5, 0, 5, 0),
                        },
                        new TextBlock
                        {
                            Width = 150,
                            Text = _entity.EntityType.GetCaption(),
                            FontStyle = FontStyles.Italic,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                        }
                    }
                };
            }
        }
        public object Description => _entity.ToString();
        /// <summary>
        /// The fixed priority of 1 is below the entity-type entries (4 or 40) and the item-list
        /// entries (50) in this folder.
        /// </summary>
        public double Priority => 1;
    }
}
