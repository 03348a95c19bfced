using System;
using System.Windows.Media.Imaging;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Represents an icon of type.
    /// </summary>
    public interface IEntityIcon : IValueInDbProvider
    {
        /// <summary>
        /// Gets the unique identifier of icon.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the name of the icon.
        /// The icon is identified by name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the image data.
        /// Format of image data is JPEG.
        /// </summary>
        byte[] RawData { get; }

        /// <summary>
        /// Gets the hash of the <see cref="RawData"/>.
        /// </summary>
        byte[] Hash { get; }

        /// <summary>
        /// Creates an instance of image based on <see cref="RawData"/>
        /// </summary>
        BitmapSource Bitmap { get; }

        /// <summary>
        /// Gets user that created the icon.
        /// </summary>
        string CreatedBy { get; }

        /// <summary>
        /// Gets the date and time of the icon is create.
        /// </summary>
        Nullable<DateTime> CreatedAt { get; }

        /// <summary>
        /// Gets user that modified the icon.
        /// </summary>
        string ModifiedBy { get; }

        /// <summary>
        /// Gets the date and time of the icon is modified.
        /// </summary>
        Nullable<DateTime> ModifiedAt { get; }
    }

}
