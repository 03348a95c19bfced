/*
 * Completion entry for a literal value taken from an item list. The value given to the constructor
 * is both the filter text and the inserted text, and the description is a fixed resource string.
 * The row also shows the short caption of the expected result type when one was supplied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    public class ItemListCompletionData : ICSharpCode.AvalonEdit.CodeCompletion.ICompletionData
    {
        /// <summary>
        /// May be null; the third column then gets null text through the null-conditional call
        /// instead of throwing.
        /// </summary>
        readonly ExpressionType _resultType;

        public ItemListCompletionData(string value, ExpressionType resultType)
        {
            _resultType = resultType;
            Text = value;
            // Every entry of this kind gets the same resource caption as its description, whatever
            // the value is.
            Description = Resources.ModelName_ItemListMetaProperty;
        }

        public void Complete(ICSharpCode.AvalonEdit.Editing.TextArea textArea, ICSharpCode.AvalonEdit.Document.ISegment completionSegment,
            EventArgs insertionRequestEventArgs)
        {
            // The value is inserted exactly as it was given, with no brackets or suffix added.
            textArea.Document.Replace(completionSegment, Text);
        }

        public object Content
        {
            get
            {
                // The row has three columns: the value and the description in bold (widths 250 and
                // 150), then the result-type caption in italics, right-aligned and without a fixed
                // width.
                return new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Children =
                                {
                                    new TextBlock
                                    {
                                        Width=250,
                                        Text = Text,
                                        FontWeight = FontWeights.Bold,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        TextTrimming = TextTrimming.CharacterEllipsis,
                                    },
                                    new TextBlock
                                    {
                                        Width=150,
                                        Text = Description.ToString(),
                                        FontWeight = FontWeights.Bold,
                                        FontStyle = FontStyles.Italic,
                                        HorizontalAlignment = HorizontalAlignment.Left,
                                        TextTrimming = TextTrimming.CharacterEllipsis,
                                        Margin= new Thickness(5,0,5,0),
                                    },
                                    new TextBlock
                                    {
                                        Text = _resultType?.GetShortCaption(),
                                        FontStyle = FontStyles.Italic,
                                        HorizontalAlignment = HorizontalAlignment.Right,
                                        TextTrimming = TextTrimming.CharacterEllipsis,
                                    }
                                }
                };
            }
        }

        /// <summary>
        /// Every entry asks the helper for the same icon from the resource assembly, on each read
        /// of Image.
        /// </summary>
        public System.Windows.Media.ImageSource Image => ImageResourceHelper.GetImage("Image/new_dalritor/ProgrammingLanguage_16.png", "Dalritor.Common.Resource");

        public string Text { get; }

        public object Description { get; }

        /// <summary>
        /// At 50 this is the highest priority among the completion entries here, above entity types
        /// (4 or 40) and entities (1).
        /// </summary>
        public double Priority => 50;
    }
}
