/*
 * Supplies one AvalonEdit completion-list entry for an entity property. The list filters on Text,
 * draws Content as a row, shows Description as the item's detail and ranks by Priority. When the
 * user commits the entry, Complete replaces the matched segment with the bracketed property name.
 * The property info and TypeChecked are both fixed at construction and read by every member.
 * TypeChecked switches the bold styling and the higher priority together.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    /// <summary>
    /// Completion entry for an entity property; the name is inserted wrapped in square brackets.
    /// </summary>
    public class EntityPropertyCompletionData: ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData
    {
        /// <summary>
        /// Never reassigned after construction, so an entry always describes the same property.
        /// </summary>
        private readonly IRuntimePropertyInfo _entityPropertyInfo;

        /// <summary>
        /// typeChecked is stored as given; it drives both the bold text in Content and the
        /// 30-versus-3 Priority.
        /// </summary>
        public EntityPropertyCompletionData(IRuntimePropertyInfo entityPropertyInfo, bool typeChecked)
        {
            _entityPropertyInfo = entityPropertyInfo;
            TypeChecked = typeChecked;
        }

        #region Implementation of ICompletionData

        /// <summary>
        /// The segment is the range AvalonEdit has matched against the typed text, so the typed
        /// prefix "Na" becomes "[Name]". The event args are not used.
        /// </summary>
        public virtual void Complete(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICSharpCode.AvalonEdit.Document.ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // Property references in the expression syntax are bracketed, e.g. Name becomes
            // "[Name]".
            textArea.Document.Replace(completionSegment, '[' + _entityPropertyInfo.Name + ']');
        }

        #endregion

        public bool TypeChecked { get; }

        /// <summary>
        /// The image is resolved by resource path on each access; nothing is cached here.
        /// </summary>
        public System.Windows.Media.ImageSource Image => ImageResourceHelper.GetImage("Image/new_dalritor/properties_16.png", "Dalritor.Common.Resource");

        /// <summary>
        /// Filtering matches either the name or the caption, since both are in Text.
        /// </summary>
        public string Text => _entityPropertyInfo.Name + " " + _entityPropertyInfo.Caption;

        public object Content
        {
            get
            {
                // A fresh panel is built on every get, because a WPF element can have only one
                // visual parent and a shared instance could not appear in two places.
                return new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Children =
                    {
                        new TextBlock
                        {
                            // Fixed widths of 250 and 150 keep names and captions aligned as
                            // columns across rows, with overflow cut to an ellipsis. The type
                            // caption follows in the remaining space.
                            Width=250,
                            Text = _entityPropertyInfo.Name,
                            FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                        },
                        new TextBlock
                        {
                            Width=150,
                            Text = _entityPropertyInfo.Caption,
                            FontWeight = TypeChecked ? FontWeights.Bold : FontWeights.Normal,
                            FontStyle = FontStyles.Italic,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                            Margin= new Thickness(5,0,5,0),
                        },
                        new TextBlock
                        {
                            Text = _entityPropertyInfo.PropertyType.GetCaption(),
                            FontStyle = FontStyles.Italic,
                            HorizontalAlignment = HorizontalAlignment.Right,
                            TextTrimming = TextTrimming.CharacterEllipsis,
                        }
                    }
                };
            }
        }

        #region Implementation of Description
        /// <summary>
        /// The property info is formatted through its ToString, followed by its description, each
        /// ending in CRLF.
        /// </summary>
        public object Description => $"Свойство: {_entityPropertyInfo}\r\n{_entityPropertyInfo.Description}\r\n";

        #endregion

        /// <summary>
        /// Entries whose type matches the expected one rank ten times higher (30 against 3),
        /// staying below matching types (40) and item lists (50).
        /// </summary>
        public double Priority => TypeChecked ? 30 : 3;
    }
}
