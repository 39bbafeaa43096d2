/*
 * Builds verification codes and renders them as images. The helpers are an
 * uppercase-letter-and-digit code drawn from a cryptographic RNG, a string of random GB2312
 * characters built from random two-byte codes, and a noisy GIF of a code string. CreateImage
 * writes that GIF into HttpContext.Current's response, so it needs an active web request.
 */
using System;
using System.Text;
using System.Drawing;
using System.Web;
using System.IO;
using System.Security.Cryptography;

namespace Ralrotix.Utility.Web
{
    /// <summary>
    /// 登陆功能类
    /// </summary>
    public static class UserLogin
    {
        /// <summary>
        /// 生成英文数字混合随机字符串
        /// </summary>        
        public static string CreateRandomCode(int strlength)
        {
            var result = string.Empty;
            int Seed;
            char Chr;
            var buffer = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                for (var i = 0; i < strlength; i++)
                {
                    rng.GetBytes(buffer);
                    // The mask clears the sign bit so that the digit and the letter are never
                    // negative. The lowest bit picks digit or letter, the bits above it pick which.
                    Seed = BitConverter.ToInt32(buffer, 0) & int.MaxValue;
                    // For example, Seed 42 is even, so the character is '0' + 21 % 10 = '1'. Seed
                    // 37 is odd, so it is 'A' + 18 % 26 = 'S'.
                    if (Seed % 2 == 0)
                    {
                        Chr = (char)('0' + Seed / 2 % 10);
                    }
                    else
                    {
                        Chr = (char)('A' + Seed / 2 % 26);
                    }
                    result = result + Chr;
                }
            }
            // A strlength of zero or below returns an empty string.
            return result;
        }


        /// <summary>
        /// 生成汉字随即字符串
        /// </summary>        
        public static string stxt(int num)
        {
            var code = Encoding.GetEncoding("gb2312");
            // Each element holds a two-byte code that decodes to one character, so num codes give
            // num characters.
            var regcode = CreateRegionCode(num);
            var stxt = "";
            for (var i = 0; i < num; i++)
            {
                // Two bytes are decoded into one character.
                stxt += code.GetString((byte[])regcode[i]);
            }
            return stxt;
        }

        private static object[] CreateRegionCode(int strlength)
        {
            // The array position of each hex digit equals its value, so str[r] is the digit for r.
            string[] str = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
            var rnd = new Random();

            var bytes = new object[strlength];

            for (var i = 0; i < strlength; i++)
            {
                // 区位码11:15对应B D F 9 7 
                // 区位码10:15对应A B C D E F 
                // 区位码13:0:6对应D0-- 
                //区位码15:0:14对应F0-- 
                var r1 = rnd.Next(11, 14);
                // r1 is 11 to 13, so the first byte's high digit is b, c or d.
                var str_r1 = str[r1].Trim();


                // Reseeds a new generator from the tick count times r1 plus i. In the default
                // unchecked context, the cast keeps the low 32 bits and the product wraps around.
                rnd = new Random((r1 * (int)DateTime.UtcNow.ToLocalTime().Ticks) + i);

                // With r1 = 13 the low digit is limited to 0–6. For example, r2 = 4 gives the
                // first byte 0xD4.
                var r2 = r1 == 13 ? rnd.Next(0, 7) : rnd.Next(0, 16);
                var str_r2 = str[r2].Trim();

                rnd = new Random((r2 * (int)DateTime.UtcNow.ToLocalTime().Ticks) + i);
                // r3 is 10 to 15, so the second byte's high digit is a to f.
                var r3 = rnd.Next(10, 16);
                var str_r3 = str[r3].Trim();

                rnd = new Random((r3 * (int)DateTime.UtcNow.ToLocalTime().Ticks) + i);
                // When r3 is 10 the digit 0 is excluded, and when r3 is 15 the digit f is
                // excluded, so the second byte stays within 0xA1–0xFE.
                var r4 = r3 == 10 ? rnd.Next(1, 16) : r3 == 15 ? rnd.Next(0, 15) : rnd.Next(0, 16);
                var str_r4 = str[r4].Trim();


                // Joins two hex digits into a byte, so "b" + "0" becomes 0xB0.
                var byte1 = Convert.ToByte(str_r1 + str_r2, 16);
                var byte2 = Convert.ToByte(str_r3 + str_r4, 16);
                var regionCode = new[] { byte1, byte2 };
                // Each slot holds a byte[2], which stxt casts back before decoding.
                bytes.SetValue(regionCode, i);
            }

            return bytes;
        }

        /// <summary>
        /// 生成图片，通过 @Html.Action("createimage", "util")方式生成
        /// codes验证码
        /// </summary>
        public static void CreateImage(string checkCode)
        {
            // A null or all-whitespace code writes nothing to the response.
            if (checkCode == null || checkCode.Trim() == String.Empty)
                return;

            // Allows 12.5 px per character, rounded up, at a fixed height of 22. For example, 5
            // characters give 63 px.
            var image = new System.Drawing.Bitmap((int)Math.Ceiling((checkCode.Length * 12.5)), 22);

            var g = Graphics.FromImage(image);

            try
            {
                //生成随机生成器
                var random = new Random();

                //清空图片背景色
                g.Clear(Color.White);

                //画图片的干扰线
                for (int i = 0; i < 25; i++)
                {
                    // Each of the 25 silver noise lines uses random endpoints inside the bitmap.
                    int x1 = random.Next(image.Width);
                    int x2 = random.Next(image.Width);
                    int y1 = random.Next(image.Height);
                    int y2 = random.Next(image.Height);
                    using (var pen = new Pen(Color.Silver))
                    {
                        g.DrawLine(pen, x1, y1, x2, y2);
                    }
                }

                using (var font = new System.Drawing.Font("Arial", 12, (FontStyle.Bold | FontStyle.Italic)))
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, image.Width, image.Height), Color.Blue, Color.DarkRed, 1.2f, true))
                {
                    // The code text is drawn at (2,2) with a blue-to-dark-red gradient that spans
                    // the whole image.
                    g.DrawString(checkCode, font, brush, 2, 2);
                }

                //画图片的前景干扰点
                for (int i = 0; i < 100; i++)
                {
                    int x = random.Next(image.Width);
                    int y = random.Next(image.Height);
                    // random.Next() is never negative, so the alpha byte of the ARGB value stays
                    // within 0–127.
                    image.SetPixel(x, y, Color.FromArgb(random.Next()));
                }
                //画图片的边框线
                using (var pen = new Pen(Color.Silver))
                {
                    // The border is inset by 1 so that its right and bottom edges fall inside the
                    // bitmap.
                    g.DrawRectangle(pen, 0, 0, image.Width - 1, image.Height - 1);
                }
                var ms = new System.IO.MemoryStream(); //MemoryStream对象
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                // Clearing any body already buffered makes the image bytes the only content of the
                // response.
                HttpContext.Current.Response.ClearContent(); //需要输出图像信息 要修改HTTP头 


                HttpContext.Current.Response.ContentType = "image/Gif";

                // Writes the GIF bytes that were saved into the MemoryStream above.
                HttpContext.Current.Response.BinaryWrite(ms.ToArray());
            }
            finally
            {
                // Disposes the Graphics before the bitmap it draws on, and does so whether or not
                // an exception occurred.
                g.Dispose();
                image.Dispose();
            }
        }
    }
}
