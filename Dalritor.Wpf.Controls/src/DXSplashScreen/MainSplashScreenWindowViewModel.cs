using System.Drawing;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Wpf.Controls.DXSplashScreen
{
    /// <summary>
    /// 开始界面窗口视图模型
    /// </summary>
    public class MainSplashScreenWindowViewModel
    {
        /// <summary>
        /// Each property below reads through to this service on every access, so values are not
        /// cached here.
        /// </summary>
        private readonly IProductInfoService _productInfoService;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="productInfoService">产品信息服务</param>
        public MainSplashScreenWindowViewModel(IProductInfoService productInfoService)
        {
            _productInfoService = productInfoService;
        }

        /// <summary>
        /// 开始界面图片
        /// </summary>
        public Bitmap StartupLogoImage => _productInfoService.StartupLogoImage;

        /// <summary>
        /// 产品介绍
        /// </summary>
        public string ProductDescription => _productInfoService.ProductDescription;

        /// <summary>
        /// 年份
        /// </summary>
        public string CopyRightYears => _productInfoService.CopyRightYears;
    }
}
