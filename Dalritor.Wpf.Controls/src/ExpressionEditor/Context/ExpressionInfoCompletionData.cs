/*
 * Describes one entry in the expression editor's completion list. An entry comes either from an
 * ExpressionInfoItem or from a plain description. Type-checked entries are shown in bold and
 * ranked higher. When chosen, an entry replaces the typed segment with its completion text. For
 * functions it adds parentheses, and the caret is placed between them when the function takes
 * parameters.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
	public class ExpressionInfoCompletionData : ICompletionData
	{
		#region Fields and Properties
		private readonly string _description;

		public ExpressionInfoCompletionData(string text, bool typeChecked, ExpressionInfoItem info)
		{
			CompletionText = text;
			// Text joins the completion text with the item's display name; a null info leaves a
			// trailing space.
			Text = text + " " + (info?.DisplayName);
			TypeChecked = typeChecked;
			Info = info;
		}

		public ExpressionInfoCompletionData(string text, string description, bool typeChecked)
		{
			CompletionText = text;
			_description = description;
			Text = text + " " + description;
			TypeChecked = typeChecked;
		}

		public ImageSource Image => ImageResourceHelper.GetImage("Image/new_dalritor/ProgrammingLanguage_16.png", "Dalritor.Common.Resource");

		public string Text { get; }

		public string CompletionText { get; }

		/// <summary>
		/// A new panel is built on each access: name, then display name or description, then the
		/// short caption of the result type.
		/// </summary>
		public object Content => new StackPanel
		{
			Orientation = Orientation.Horizontal,
			HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
			Children = {
				new TextBlock
				{
					Width = 250,
					Text = CompletionText,
					FontWeight = TypeChecked ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
					TextTrimming = System.Windows.TextTrimming.CharacterEllipsis
				},
				new TextBlock
				{
					Width = 150,
					Text = Info?.DisplayName ?? _description,
					FontWeight = TypeChecked ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
					FontStyle = System.Windows.FontStyles.Italic,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
					TextTrimming = System.Windows.TextTrimming.CharacterEllipsis,
					Margin = new System.Windows.Thickness(5, 0, 5, 0)
				},
				new TextBlock
				{
					Text = Info?.ExpressionResultType?.GetShortCaption(),
					FontStyle = System.Windows.FontStyles.Italic,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
					TextTrimming = System.Windows.TextTrimming.CharacterEllipsis
				}
			}
		};

		/// <summary>
		/// An explicit description takes precedence over the info item's description.
		/// </summary>
		public object Description => _description ?? Info?.Description;

		/// <summary>
		/// Type-checked entries get priority 10, others 1.
		/// </summary>
		public double Priority => TypeChecked ? 10 : 1;

		public bool TypeChecked { get; }

		public ExpressionInfoItem Info { get; }
		#endregion

		public void Complete(TextArea textArea, ISegment completionSegment, System.EventArgs insertionRequestEventArgs)
		{
			// Checked before IsFunction because a parameterless function is also a function. Its
			// caret stays after the closing parenthesis.
			if (ZeroParametersFunction)
			{
				textArea.Document.Replace(completionSegment, CompletionText + "()");
				return;
			}
			if (IsFunction)
			{
				textArea.Document.Replace(completionSegment, CompletionText + "()");
				// Moves the caret back one position, between the parentheses, so arguments can be
				// typed.
				textArea.Caret.Offset--;
				return;
			}
			if (IsStringConstant)
			{
				textArea.Document.Replace(completionSegment, CompletionText);
				// Leaves the caret before the last inserted character.
				textArea.Caret.Offset--;
				return;
			}
			textArea.Document.Replace(completionSegment, CompletionText);
		}

		public bool IsStringConstant
			=> Info != null && Info.RuleId == 45;

		public bool IsFunction
			=> Info != null && ((Info.Category & (ExpressionCategory.Function | ExpressionCategory.ArrayFunction | ExpressionCategory.ListFunction)) != 0);

		/// <summary>
		/// True only for function categories whose parameter list is empty.
		/// </summary>
		public bool ZeroParametersFunction => IsFunction && Info.Parameters.Empty();
	}
}
