using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Media.Imaging;
using System.Xml;
using ImageSource = System.Windows.Media.ImageSource;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Набор вспомогательных методов и свойств для работы с изображениями.
    /// </summary>
    public static class ImageHelper
    {
        #region Константы

        /// <summary>
        /// Максимальная высота загружаемого изображения.
        /// </summary>
        private const double MAX_IMAGE_HEIGHT = 100.0;

        /// <summary>
        /// Название элемента описания идентификации изображения в виде Xml-дерева.
        /// </summary>
        private const string IMAGE_NODE = "Image";

        /// <summary>
        /// Название элемента описания названия обрабатываемого свойства в виде Xml-дерева.
        /// </summary>
        private const string PROPERTY_NAME_NODE = "PropertyName";

        /// <summary>
        /// Название элемента описания ширины изображения.
        /// </summary>
        private const string WIDTH_NODE = "Width";

        /// <summary>
        /// Название элемента описания высоты изображения.
        /// </summary>
        private const string HEIGHT_NODE = "Height";

        #endregion
        
        #region Публичные методы

        /// <summary>
        /// Преобразовать изображение в строку.
        /// </summary>
        /// <param name="image">Обрабатываемое изображение.</param>
        /// <returns>Закодированная строка.</returns>
        public static string ImageSourceToBase64(BitmapSource image)
        {
            string result;
            try
            {
                // The image is always re-encoded as PNG, whatever its source format. Any failure,
                // including a null image, yields an empty string.
                var encoder = new PngBitmapEncoder();
                var myImage = BitmapFrame.Create(image);

                encoder.Frames.Add(myImage);
                using (var ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    result = Convert.ToBase64String(ms.ToArray());
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Конвертировать изображение в массив байт.
        /// </summary>
        /// <param name="image">Обрабатываемое изображение.</param>
        /// <returns>Сконвертированный массив байт.</returns>
        public static byte[] ImageToByteArray(Image image)
        {
            if (image == null)
            {
                return null;
            }

            var converter = new ImageConverter();
            return (byte[]) converter.ConvertTo(image, typeof(byte[]));
        }

        /// <summary>
        /// Конвертировать изображение в массив байт.
        /// </summary>
        /// <param name="image">Обрабатываемое изображение.</param>
        /// <returns>Сконвертированный массив байт.</returns>
        public static byte[] ImageSourceToByteArray(ImageSource image)
        {
            // Non-bitmap sources such as drawings give null. Unlike ImageSourceToBase64, a failure
            // here gives null rather than an empty string.
            if (image is BitmapSource == false)
            {
                return null;
            }

            try
            {
                var encoder = new PngBitmapEncoder();
                var myImage = BitmapFrame.Create((BitmapSource) image);

                encoder.Frames.Add(myImage);
                using (var ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Конвертировать строку в изображения.
        /// </summary>
        /// <param name="base64String">Обрабатываемая строка.</param>
        /// <returns>Раскодированное изображение.</returns>
        public static Image Base64ToImage(string base64String)
        {
            if (string.IsNullOrEmpty(base64String))
            {
                return null;
            }

            Image result;
            using (var mem = new MemoryStream(Convert.FromBase64String(base64String)))
            {
                // Expects BinaryFormatter output, not raw image bytes in Base64 (those go through
                // Base64ToImageSource). The binder admits only Bitmap, Metafile and byte[], and
                // anything else throws SerializationException. A permitted result that is not an
                // Image gives null.
                var bformat = new BinaryFormatter { Binder = new ImageBinder() };
                result = bformat.Deserialize(mem) as Image;
            }

            return result;
        }

        /// <summary>
        /// Конвертировать строку в изображения.
        /// </summary>
        /// <param name="base64String">Обрабатываемая строка.</param>
        /// <returns>Раскодированное изображение.</returns>
        public static ImageSource Base64ToImageSource(string base64String)
        {
            // Takes raw image bytes in Base64. A null string throws ArgumentNullException in
            // FromBase64String. An empty string decodes to no bytes and gives null.
            return GetImageSource(Convert.FromBase64String(base64String));
        }

        /// <summary>
        /// Конвертировать массив байт в изображение.
        /// </summary>
        /// <param name="value">Обрабатываемый массив байт.</param>
        /// <returns>Сконвертированное изображение.</returns>
        public static Image GetImage(byte[] value)
        {
            if (value == null)
            {
                return null;
            }

            using (var stream = new MemoryStream(value))
            {
                try
                {
                    // The image is copied into a new Bitmap because an image from FromStream needs
                    // its stream for its whole lifetime, and this stream is disposed on return.
                    // Data that is not an image gives a blank 1x1 bitmap instead of an exception.
                    return new Bitmap(Image.FromStream(stream, true));
                }
                catch (ArgumentException)
                {
                    return new Bitmap(1, 1);
                }
            }
        }

        /// <summary>
        /// Конвертировать массив байт в изображение.
        /// </summary>
        /// <param name="value">Обрабатываемый массив байт.</param>
        /// <returns>Сконвертированное изображение.</returns>
        public static BitmapImage GetImageSource(byte[] value)
        {
            if (value == null)
            {
                return null;
            }

            // Empty arrays and decode failures give null rather than throwing.
            if (value.Length == 0)
            {
                return null;
            }

            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                // This stream is not disposed here; the BitmapImage holds it as its source.
                image.StreamSource = new MemoryStream(value);
                image.EndInit();

                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Конвертировать изображение в <see cref="ImageSource" />.
        /// </summary>
        /// <param name="image">Обрабатываемое изображение.</param>
        /// <returns>Сконвертированное изображение.</returns>
        public static ImageSource GetImageSource(Image image)
        {
            // Goes through ImageToByteArray, so a null image gives null.
            return GetImageSource(ImageToByteArray(image));
        }

        /// <summary>
        /// Проверить является ли массив байт характеристикой обрабатываемого изображения.
        /// </summary>
        /// <param name="value">Обрабатываемый массив байт.</param>
        /// <returns>Признак распознавания характеристики изображения.</returns>
        public static bool IsImageProperty(byte[] value)
        {
            return TryGetImageProperty(value, out _, out _, out _);
        }

        /// <summary>
        /// Получить характеристики изображения.
        /// </summary>
        /// <param name="value">Обрабатываемый массив байт.</param>
        /// <param name="propertyName">Название связанного свойства.</param>
        /// <param name="width">Ширина оригинального изображения.</param>
        /// <param name="height">Высота оригинального изображения.</param>
        /// <returns>Соответствует ли массив байт характеристикам изображения.</returns>
        public static bool TryGetImageProperty(byte[] value, out string propertyName, out int width, out int height)
        {
            propertyName = null;
            width = 1;
            height = 1;

            // Null, empty or over 10000 bytes fails before any parsing.
            if (value == null || value.Length == 0 || value.Length > 10000)
            {
                return false;
            }

            try
            {
                // Each byte becomes the char with the same code, mirroring the char-to-byte
                // mapping in SetImageProperty.
                var xml = new string(value.Select(Convert.ToChar).ToArray());

                var doc = new XmlDocument();
                // No external resources such as DTDs or entities are fetched while loading.
                doc.XmlResolver = null;
                doc.LoadXml(xml);

                // PropertyName, Width and Height must each occur exactly once directly under the
                // root Image element and be non-empty. Width and Height must parse as int.
                var propertyNameNode = doc.SelectNodes($"{IMAGE_NODE}/{PROPERTY_NAME_NODE}");
                if (propertyNameNode == null || propertyNameNode.Count != 1 || propertyNameNode[0].InnerText.Length == 0)
                {
                    return false;
                }

                propertyName = propertyNameNode[0].InnerText;

                var widthNode = doc.SelectNodes($"{IMAGE_NODE}/{WIDTH_NODE}");
                if (widthNode == null || widthNode.Count != 1 || widthNode[0].InnerText.Length == 0)
                {
                    return false;
                }
                // On a false result the out values may be partly filled: propertyName is already
                // set at this point, and a failed parse leaves width at 0.
                if (!int.TryParse(widthNode[0].InnerText, out width))
                {
                    return false;
                }

                var heightNode = doc.SelectNodes($"{IMAGE_NODE}/{HEIGHT_NODE}");
                if (heightNode == null || heightNode.Count != 1 || heightNode[0].InnerText.Length == 0)
                {
                    return false;
                }
                if (!int.TryParse(heightNode[0].InnerText, out height))
                {
                    return false;
                }

                return true;
            }
            catch (XmlException)
            {
                // Only XML errors are caught; other exceptions propagate.
                return false;
            }
        }

        /// <summary>
        /// Сформировать массив байт, который будет характеристикой изображения.
        /// </summary>
        /// <param name="propertyName">Свойство для которого формируется характеристика.</param>
        /// <param name="width">Ширина оригинального изображения.</param>
        /// <param name="height">Высота оригинального изображения.</param>
        /// <returns>Сформированный массив байт.</returns>
        public static byte[] SetImageProperty(string propertyName, int width, int height)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // Produces
            // "<Image><PropertyName>p</PropertyName><Width>w</Width><Height>h</Height></Image>"
            // with no XML declaration.
            var doc = new XmlDocument();
            var propertyNode = doc.AppendChild(doc.CreateElement(IMAGE_NODE));

            var propertyNameNode = doc.CreateElement(PROPERTY_NAME_NODE);
            propertyNameNode.InnerText = propertyName;
            propertyNode.AppendChild(propertyNameNode);

            var widthNode = doc.CreateElement(WIDTH_NODE);
            widthNode.InnerText = width.ToString();
            propertyNode.AppendChild(widthNode);

            var heightNode = doc.CreateElement(HEIGHT_NODE);
            heightNode.InnerText = height.ToString();
            propertyNode.AppendChild(heightNode);

            // One byte per char, so a property name containing a char above U+00FF makes
            // Convert.ToByte throw OverflowException.
            return doc.OuterXml.Select(Convert.ToByte).ToArray();
        }

        /// <summary>
        /// Изменить размер переданного изображения.
        /// </summary>
        /// <param name="image">Изображение для изменения.</param>
        /// <param name="width">Новая ширина.</param>
        /// <param name="height">Новая высота.</param>
        /// <returns>Созданное изображение.</returns>
        public static Image ResizeImage(this Image image, int width, int height)
        {
            if (image == null)
            {
                return null;
            }

            // Stretches to exactly width x height without keeping the aspect ratio. Non-positive
            // sizes make the Bitmap constructor throw ArgumentException. The source image is not
            // disposed.
            var resizedImage = new Bitmap(width, height);
            using (var g = Graphics.FromImage(resizedImage))
            {
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.DrawImage(image, 0, 0, width, height);
                return resizedImage;
            }
        }

        /// <summary>
        /// Масштабировать переданное изображение.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <returns>Масштабированное изображение.</returns>
        public static Image GetResizedImage(byte[] value)
        {
            if (value == null)
            {
                return null;
            }

            var image = GetImage(value);

            // Undecodable data arrives here as a 1x1 bitmap and is returned as is.
            var oldHeight = image.Height;
            // Images up to 100 px high are returned unscaled. Taller ones are scaled down to 100
            // px high, keeping the ratio.
            if (oldHeight <= MAX_IMAGE_HEIGHT)
            {
                return image;
            }

            var percent = MAX_IMAGE_HEIGHT / oldHeight;

            // Ceiling rounds up, e.g. 333x250 gives a percent of 0.4 and a result of 134x100
            // (133.2 rounded up).
            var newWidth = (int) Math.Ceiling(image.Width * percent);
            var newHeight = (int) Math.Ceiling(oldHeight * percent);

            return ResizeImage(image, newWidth, newHeight);
        }

        /// <summary>
        ///     Расширение файла изображения.
        /// </summary>
        /// <param name="image">Изображение.</param>
        /// <returns>Расширение файла изображения.</returns>
        public static string GetImageExtension(this Image image)
        {
            // FormatDescription is a codec name such as "PNG", not a dotted extension. Null when
            // no encoder matches.
            return GetCodecForImage(image)?.FormatDescription;
        }

        /// <summary>
        ///     MIME тип файла изображения.
        /// </summary>
        /// <param name="image">Изображение.</param>
        /// <returns>MIME тип файла изображения.</returns>
        public static string GetImageMimeType(this Image image)
        {
            return GetCodecForImage(image)?.MimeType;
        }

        private static ImageCodecInfo GetCodecForImage(Image image)
        {
            var imageGuid = image.RawFormat.Guid;
            // In-memory bitmaps report MemoryBmp, which has no encoder, so they are treated as
            // BMP.
            if (Equals(imageGuid, ImageFormat.MemoryBmp.Guid))
            {
                imageGuid = ImageFormat.Bmp.Guid;
            }
            return ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => Equals(c.FormatID, imageGuid));
        }

        #endregion

        /// <summary>
        /// Ограничение десериализации только типами изображений.
        /// </summary>
        private sealed class ImageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is checked; the assembly name is ignored.
                if (typeName == typeof(Bitmap).FullName)
                {
                    return typeof(Bitmap);
                }

                if (typeName == typeof(Metafile).FullName)
                {
                    return typeof(Metafile);
                }

                if (typeName == typeof(byte[]).FullName)
                {
                    return typeof(byte[]);
                }

                throw new SerializationException($"Тип {typeName} не допускается.");
            }
        }
    }
}
