/*
 * Read-only product branding data: descriptive text, contact properties, a culture and three
 * Bitmap images. No member can be set through this interface.
 */
using System.Drawing;
using System.Globalization;

namespace Dalritor.Core.DataStruct.Services {
    public interface IProductInfoService {
        string CompanyUrl { get; }
        string CompanyEMail { get; }

        Bitmap BackgroundImage { get;  }

        string CopyRightYears { get; }

        CultureInfo Culture { get; }

        Bitmap License { get; }

        string ProductDescription { get; }

        string ProductLabel { get; }

        Bitmap StartupLogoImage { get; }
    }
}
