/*
 * Completion entry for an entity type. Choosing it inserts the type name in square brackets, and
 * the list row shows the name and caption, in bold when the type is flagged as checked.
 * TypeChecked also raises the priority from 4 to 40. The container variant derives from this class
 * and replaces Complete, Text and Content while keeping the icon, description and priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    public class EntityTypeCompletionData: ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData
    {
        /// <summary>
        /// Kept only so that Image can look up the type's icon from metadata each time it is read.
        /// </summary>
        private readonly IEntityIconTable _entityIconTable;
        /// <summary>
        /// Protected so that the level-prefixed subclass can read the type's name and caption for
        /// its own row.
        /// </summary>
        protected readonly EntityType Type;

        public bool TypeChecked { get; }

        public EntityTypeCompletionData(EntityType type, bool typeChecked, IEntityIconTable entityIconTable)
        {
            TypeChecked = typeChecked;
            _entityIconTable = entityIconTable;
            Type = type;
        }
        #region Implementation of ICompletionData

        public virtual void Complete(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICSharpCode.AvalonEdit.Document.ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // The char and string concatenation yields a string; for example, a type named Order
            // is inserted as "[Order]".
            textArea.Document.Replace(completionSegment, '[' + Type.Name + ']');
        }

        #endregion

        public System.Windows.Media.ImageSource Image => AppearanceMetaProperty.GetImageFromMetadata(Type, _entityIconTable);

        /// <summary>
        /// Virtual so that a subclass can put extra text, such as a level, in front of the name and
        /// caption used for filtering.
        /// </summary>
        public virtual string Text => Type.Name + " " + Type.GetCaption();

        public virtual object Content
        {
            get
            {
                return new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Children =
                    {
                        new TextBlock
                        {
                            Width=250,
                            Text = Type.Name,
                            FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                        },
                        new TextBlock
                        {
                            Width=150,
                            Text = Type.GetCaption(),
                            FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                            FontStyle = FontStyles.Italic,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                            Margin= new Thickness(5,0,0,0),
                        }
                    }
                };
            }
        }

        #region Implementation of Description
        /// <summary>
        /// The tooltip text puts the caption first, then the name and Id in parentheses joined by a
        /// slash, then the type's description. Each part ends with CRLF.
        /// </summary>
        public object Description => $"Тип: {Type.GetCaption()}({Type.Name}/{Type.Id})\r\n{Type.Description}\r\n";

        #endregion

        /// <summary>
        /// Checked types get 40 and unchecked types get 4, so checked types rank higher. Both stay
        /// below the item-list entries at 50.
        /// </summary>
        public double Priority => TypeChecked ? 40 : 4;
    }
}
