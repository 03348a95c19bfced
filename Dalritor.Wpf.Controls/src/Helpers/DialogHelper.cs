/*
 * Renders a WPF control to an image file chosen through a save dialog, and prints a control,
 * scaling it down to fit the page when needed. Both methods temporarily change the control's
 * layout transform and re-run Measure and Arrange, then put the layout back. SaveAsImage returns
 * silently when the control has no presentation source or visual parent, or when the save dialog
 * is cancelled. The print method prints only when the print dialog is confirmed.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Dalritor.Wpf.Controls.Helpers {
    public class DialogHelper {
        public static void SaveAsImage(Control controlToSave) {
            if (controlToSave == null) {
                throw new ArgumentNullException("controlToSave");
            }

            // The device transform converts device-independent units to physical pixels; at 144
            // dpi it scales by 1.5, so a desired size of 200 by 100 becomes a 300 by 150 bitmap.
            Matrix m;
            PresentationSource source = PresentationSource.FromVisual(controlToSave);
            if (source != null && source.CompositionTarget != null) {
                m = source.CompositionTarget.TransformToDevice;
            }
            else {
                return;
            }

            // Get overall size of the control, and create
            // bitmap big enough to contain it.
            Size S = (Size)m.Transform((Vector)controlToSave.DesiredSize);
            int scaledControlWidth = (int)S.Width;
            int scaledControlHeight = (int)S.Height;

            // Save the original transform so it can be restored.
            Transform originalTransform = controlToSave.LayoutTransform;

            // Save the original size of the control so it can also be restored.
            Size originalSize = new Size(controlToSave.ActualWidth, controlToSave.ActualHeight);

            Visual parent = controlToSave.Parent as Visual;
            if (parent == null) {
                return;
            }

            // The control's offset inside its parent is recorded so it can be arranged back at the
            // same spot after the capture.
            Point renderCenter =
                controlToSave.TransformToAncestor(parent).Transform(new Point(0, 0));

            // Save original margin so it, too, can be restored
            Thickness originalMargin = controlToSave.Margin;

            // We don't want to use any layout transform (scaling) for the printing.
            controlToSave.LayoutTransform = null;

            // Update the size of the control.
            controlToSave.Measure(S);
            controlToSave.Arrange(new Rect(S));

            RenderTargetBitmap bitmap =
                new RenderTargetBitmap(scaledControlWidth, scaledControlHeight,
                    96, // Default value
                    96, // Default value
                    PixelFormats.Pbgra32);

            // Rendering must happen while the temporary layout without a transform is in effect;
            // the original layout is restored immediately afterwards.
            bitmap.Render(controlToSave);

            // Restore the control's original margin
            controlToSave.LayoutTransform = originalTransform;
            controlToSave.Margin = originalMargin;
            // Measuring and arranging again with the saved size and offset returns the control to
            // its place in the window.
            controlToSave.Measure(originalSize);
            controlToSave.Arrange(new Rect(renderCenter, originalSize));

            // Save to the file.
            const string title = "Save As Image";
            const string filter = "JPEG format|*.jpg|Bitmap format|*.bmp|GIF format|*.gif";
            SaveFileDialog dialog = new SaveFileDialog { Title = title, Filter = filter };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            string fileName = dialog.FileName;
            Stream stream = null;
            try {
                stream = File.Create(fileName);
                if (String.IsNullOrEmpty(fileName) == false) {
                    // FilterIndex is one-based and follows the order of the filter string: 1 is
                    // JPEG, 2 is BMP and 3 is GIF.
                    if (dialog.FilterIndex == 1) {
                        JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                        jpgEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        jpgEncoder.Save(stream);

                    }
                    else if (dialog.FilterIndex == 2) {
                        BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                        bmpEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        bmpEncoder.Save(stream);
                    }
                    else if (dialog.FilterIndex == 3) {
                        GifBitmapEncoder gifEncoder = new GifBitmapEncoder();
                        gifEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                        gifEncoder.Save(stream);
                    }
                    else {
                        return;
                    }
                }
                else {
                    MessageBox.Show("File name can't be empty.");
                }
            }
            finally {
                // Closing the stream in finally releases the file handle even when encoding
                // throws.
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>   在指定槽内打印控件.  </summary>
        public static void PrintVisualObjectInScale(Control printControl) {
            if (printControl == null) {
                throw new ArgumentNullException("printControl");
            }

            // UserPageRangeEnabled lets the user choose a page range in the dialog.
            PrintDialog PrtDlg = new PrintDialog { UserPageRangeEnabled = true };

            // Capabilities are read from the queue and ticket chosen in the dialog.
            bool? shown = PrtDlg.ShowDialog();
            PrintCapabilities pc = PrtDlg.PrintQueue.GetPrintCapabilities(PrtDlg.PrintTicket);

            if (shown == true && pc.PageImageableArea != null) {
                // Taking the smaller of the width and height ratios makes the whole control fit;
                // for a 1000 by 500 control on a 750 by 1000 imageable area, the ratios are 0.75
                // and 2, giving 0.75.
                double scale = System.Math.Min(pc.PageImageableArea.ExtentWidth / printControl.ActualWidth,
                    pc.PageImageableArea.ExtentHeight / printControl.ActualHeight);
                if (scale < 1) {
                    Transform tf = printControl.LayoutTransform;
                    printControl.LayoutTransform = new ScaleTransform(scale, scale);
                    Size ControlVisibleSize = new Size(printControl.ActualWidth, printControl.ActualHeight);
                    Size PrintSize = new Size(ControlVisibleSize.Width * scale, ControlVisibleSize.Height * scale);
                    printControl.Measure(PrintSize);
                    // Placing the control at the imageable area's origin starts the print inside
                    // the printer's margins.
                    printControl.Arrange(new Rect(new Point(pc.PageImageableArea.OriginWidth, pc.PageImageableArea.OriginHeight), PrintSize));

                    PrtDlg.PrintVisual(printControl, string.Format("Print {0}", printControl.Name));

                    // The saved transform and on-screen size are restored after printing so the
                    // window layout returns to normal.
                    printControl.LayoutTransform = tf;
                    printControl.Measure(ControlVisibleSize);
                    printControl.Arrange(new Rect(new Point(0, 0), ControlVisibleSize));
                }
                else {
                    // A scale of 1 or more means the control already fits, so it is printed at its
                    // current size without enlargement.
                    PrtDlg.PrintVisual(printControl, string.Format("Print {0}", printControl.Name));
                }
            }
        }
    }
}
