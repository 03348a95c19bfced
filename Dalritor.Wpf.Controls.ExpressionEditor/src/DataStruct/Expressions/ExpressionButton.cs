/*
 * Toggle button built on a button-styled CheckBox whose face is two child labels: one for enlarged
 * text and, to its right, a square one for an optional image. The Text, ForeColor, BackColor and
 * Image setters route to the labels and call RefreshControl. RefreshControl sizes the labels from
 * the measured text, shrinks an oversized image to fit, and resizes the whole control around them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dalritor.Core.Common;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
	public class ExpressionButton : CheckBox
	{
		public Label TextLabel;
		public Label ImageLabel;
		private int _updateIndex;
		private Graphics _graphics;
		const int MARGIN = 2;
		public ExpressionButton()
		{
			Appearance = Appearance.Button;
			TabStop = false;

			TextLabel = new Label();
            TextLabel.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
			TextLabel.AutoSize = false;
			// Text is drawn at 4/3 of the default font size, e.g. 9 pt becomes 12 pt.
			TextLabel.Font = new Font(TextLabel.Font.FontFamily, TextLabel.Font.Size*(float)4/3);
			TextLabel.TextAlign = ContentAlignment.MiddleCenter;
			// The labels cover the check box face, so their clicks toggle Checked by hand.
			TextLabel.Click += LabelOnClick;
			Controls.Add(TextLabel);
			
			ImageLabel = new Label();
            ImageLabel.BackColor = System.Drawing.Color.FromArgb(0,0,0,0);
			ImageLabel.AutoSize = false;
			ImageLabel.Visible = false;
			ImageLabel.ImageAlign = ContentAlignment.MiddleCenter;
			ImageLabel.Click += LabelOnClick;
			Controls.Add(ImageLabel);
		}

		private void LabelOnClick(object sender, EventArgs eventArgs)
		{
			Checked = !Checked;
		}

		public String Text
		{
			get
			{
				return TextLabel.Text;
			}
			set
			{
				TextLabel.Text = value;
			    RefreshControl();
			}
		}

		public Color ForeColor
		{
			get
			{
				return TextLabel.ForeColor;
			}
			set
			{
				TextLabel.ForeColor = value;
                RefreshControl();
			}
		}

	    new public Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
                base.BackColor = value;
                RefreshControl();
			}
		}

		public Image Image
		{
			get
			{
				return ImageLabel.Image;
			}
			set
			{
				ImageLabel.Image = value;
                RefreshControl();
			}
		}

	    public void BeginUpdate()
		{
			_updateIndex++;
		}
	    /// <summary>
	    /// Nested Begin/End pairs are counted, and the layout is refreshed once the count drops to
	    /// zero or below.
	    /// </summary>
	    public void EndUpdate()
		{
			_updateIndex--;
			if (_updateIndex <= 0)
				RefreshControl();
		}

		private void RefreshControl()
		{
		    if (_graphics == null)
		        _graphics = CreateGraphics();
            
		    TextLabel.Location = new Point(4, MARGIN);
		    // Each dimension is the larger of a single "W" and the actual text, plus 20 px of
		    // width or 10 px of height padding, so an empty text still leaves a visible button.
		    TextLabel.Size = new Size(Math.Max((int)(_graphics.MeasureString("W", TextLabel.Font).Width + 20), (int)(_graphics.MeasureString(Text, TextLabel.Font).Width + 20)),
		                              Math.Max((int)(_graphics.MeasureString("W", TextLabel.Font).Height + 10), (int)(_graphics.MeasureString(Text, TextLabel.Font).Height + 10)));

            ImageLabel.Visible = Image != null;
			ImageLabel.Location = new Point(4 + TextLabel.Width, MARGIN);
            ImageLabel.Size = Image == null ? new Size() : new Size(TextLabel.Height, TextLabel.Height);
		    // An image bigger than the square is scaled down keeping its ratio: a 64x32 image in a
		    // 30x30 square has aspect 2 and becomes 30x15. The resized image replaces the label's
		    // image, so the Image getter then returns it.
		    if (Image != null && (ImageLabel.Image.Width > ImageLabel.Width || ImageLabel.Image.Height > ImageLabel.Height))
		    {
		        var aspect = (double) ImageLabel.Image.Width/ImageLabel.Image.Height;
		        int imageWidth, imageHeight;
		        if (aspect >= 1)
		        {
		            imageWidth = ImageLabel.Width;
		            imageHeight = (int) (ImageLabel.Height/aspect);
		        }
		        else
		        {
		            imageWidth = (int) (ImageLabel.Width*aspect);
		            imageHeight = ImageLabel.Height;
		        }
		        ImageLabel.Image = ImageHelper.ResizeImage(ImageLabel.Image, imageWidth, imageHeight);
		    }
		    // The width adds 8 px around the two labels, including the 4 px left offset; the
		    // height adds MARGIN above and below.
		    Size = new Size(TextLabel.Width + ImageLabel.Width + 8, TextLabel.Height + MARGIN * 2);
		}
	}
}
