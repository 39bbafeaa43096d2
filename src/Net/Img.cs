/*
 * Loads an image file and chooses the output size and the source rectangle according to the mode
 * string. It then draws the chosen area scaled into a new bitmap and saves that bitmap as JPEG to
 * the target path, whatever the path's extension.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace Ralrotix.Utility.Net
{
    /// <summary>
    /// 图片帮助类
    /// </summary>
    public sealed class Img
    {
        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="originalImagePath">待生成缩略图的图片存放路径</param>
        /// <param name="thumNailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        /// <param name="model">生成缩略图的方式HW按高度宽度，W按宽度比例，H按高度比例，Cut按正方形裁剪</param>        
        ///  <example mode="HW">E:/test.bmp", @"E:/thunail.gif, 120, 80, "HW" </example>
        ///  <example mode="W">E:/test.bmp", @"E:/thunail.gif, 120, 80, "W" </example>
        ///  <example mode="H">E:/test.bmp", @"E:/thunail.gif, 120, 80, "H" </example>
        ///  <example mode="Cut">E:/test.bmp", @"E:/thunail.gif, 120, 80, "Cut" </example>

        public static void MakeThumNail(string originalImagePath, string thumNailPath, int width, int height, string model)
        {
            // Throws if the file is missing or is not a readable image.
            var originalImage = System.Drawing.Image.FromFile(originalImagePath);
            var realWidth = width;
            var realHeight = height;
            var X = 0;
            var Y = 0;

            var _originalWidth = originalImage.Width; //原图的宽
            var _originalHeight = originalImage.Height; //原图的高

            // 设置图片保留区的参数
            switch (model)
            {
                case "HW": //指定高宽缩放（可能变形）
                    break;
                case "W": //指定宽度，高度按原图宽度等比缩放
                    // For example, a 400x300 source with width 120 gives 300*120/400 = 90. Integer
                    // division truncates any fraction.
                    realHeight = (originalImage.Height * width) / originalImage.Width;
                    break;
                case "H": //指定高度，宽度按原图高度等比缩放
                    // For example, a 400x300 source with height 80 gives 400*80/300 = 106, because
                    // the fraction is truncated.
                    realWidth = (originalImage.Width * height) / originalImage.Height;
                    break;
                case "Cut": //指定高宽裁剪（不变形）
                    // Compares the source aspect ratio with the target's. A wider source has its
                    // sides trimmed, otherwise the top and bottom are trimmed, and in both cases
                    // the kept area is centred.
                    if ((double)originalImage.Width / originalImage.Height > (double)realWidth / realHeight)
                    {
                        _originalHeight = originalImage.Height;
                        // For example, a 600x300 source cut to 120x80: 2.0 > 1.5, so the kept
                        // width is 300*120/80 = 450 and X = (600-450)/2 = 75.
                        _originalWidth = originalImage.Height * realWidth / realHeight;
                        Y = 0;
                        X = (originalImage.Width - _originalWidth) / 2;
                    }
                    else
                    {
                        _originalWidth = originalImage.Width;
                        // For example, a 400x300 source cut to 120x80: 1.33 <= 1.5, so the kept
                        // height is 400*80/120 = 266 and Y = (300-266)/2 = 17.
                        _originalHeight = _originalWidth * height / realWidth;
                        X = 0;
                        Y = (originalImage.Height - _originalHeight) / 2;
                    }
                    break;
                // An unrecognised mode behaves like "HW" and stretches the whole source to width x
                // height.
                default:
                    break;
            }

            // A size that truncates to 0, such as mode "W" on a very wide source, makes the Bitmap
            // constructor throw.
            var thumbnailImage = new Bitmap(realWidth, realHeight);
            var thumbnailGraph = Graphics.FromImage(thumbnailImage);

            thumbnailGraph.InterpolationMode = InterpolationMode.High;
            thumbnailGraph.SmoothingMode = SmoothingMode.HighQuality;
            thumbnailGraph.Clear(Color.Transparent);
            // The source rectangle, given in pixels, is scaled to fill the whole destination
            // bitmap.
            thumbnailGraph.DrawImage(originalImage, new Rectangle(0, 0, realWidth, realHeight), new Rectangle(X, Y, _originalWidth, _originalHeight), GraphicsUnit.Pixel);

            try
            {
                //以jpg格式保存缩略图
                thumbnailImage.Save(thumNailPath, ImageFormat.Jpeg);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // These disposals run after both a successful save and a failed one.
                originalImage.Dispose();
                thumbnailImage.Dispose();
                thumbnailGraph.Dispose();
            }
        }
    }
}
