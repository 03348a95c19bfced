using System;
using System.Drawing;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// 用于让属性或者字段设置字体。
    /// </summary>
    /// <remarks>
    /// 例：[Font("Arial", 9.0F, FontStyle.Regular)]
    /// public static readonly Font defaultFont = null;
    /// 
    /// 本类在使用完毕后必须调用 Dispose 方法，否则将产生内存泄漏。
    /// 
    /// 例1：
    /// FontAttribute prop = (FontAttribute)attrs[0];
    /// Font dateFont = prop.Font;
    /// prop.Dispose();
    /// 
    /// 例2：
    /// using (FontAttribute prop = (FontAttribute)attrs[0])
    ///             {
    ///                  Font dateFont = prop.Font;
    ///             }
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class FontAttribute: Attribute, IDisposable
    {

        private Font _font;

        public FontAttribute(string fontFamilyName, float size, FontStyle style)
        {
            // Each attribute instance creates and owns its own Font, which is released only by
            // Dispose.
            _font = new Font (fontFamilyName, size, style);
        }

        public Font Font
        {
            get
            {
                // Returns the owned instance rather than a copy, so the font becomes unusable once
                // this attribute is disposed, and this returns null afterwards.
                return _font;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && _font != null)
            {

                _font.Dispose();
                // Clearing the field makes repeated Dispose calls do nothing.
                _font = null;
            }
        }
    }
}
