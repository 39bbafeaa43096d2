/*
 * Static file helpers for a web application: they write or append UTF-8 text files, stream text to
 * the current HTTP response as a download, turn a DataTable into comma-separated text, extract zip
 * and rar archives, run an external program and render PDF pages to JPEG images. The DataTable
 * exporters build the whole text in memory and pass it to FlieDownload, which ends the response,
 * so nothing written to the response after them reaches the client. unZipFile checks each entry
 * with IsInsideDirectory before writing it, and RarunZipFile hands its work to Execute. No state
 * is shared between calls.
 */
using System;
using System.IO;
using System.Web;
using System.Data;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Imaging;
using TallComponents.PDF.Rasterizer;
using System.Text.RegularExpressions;

namespace Ralrotix.Utility.Files
{
    /// <summary>
    /// 文件操作工具类
    /// </summary>
    public class FileOperation
    {
        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="DirectoryPath">文件所在文件夹的路径</param>
        /// <param name="FileName">文件名和文件路径</param>
        /// <param name="Content">文件内容</param>
        public static void WriteFile(string DirectoryPath, string FileName, string Content)
        {
            // Appends rather than overwrites, because newFile is passed as false.
            WriteFile(DirectoryPath, FileName, Content, false);
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="DirectoryPath">文件所在文件夹的路径</param>
        /// <param name="FileName">文件名和文件路径</param>
        /// <param name="Content">文件内容</param>
        /// <param name="newFile">
        /// true 覆盖式的写入
        /// false 以追加的方式写入文件</param>
        public static void WriteFile(string DirectoryPath, string FileName, string Content, bool newFile)
        {
            // Stays empty when newFile is true, so nothing is put in front of Content and the file
            // ends up holding only Content.
            string str = string.Empty;

            if (!Directory.Exists(DirectoryPath))
            {
                Directory.CreateDirectory(DirectoryPath);
            }
            // FileName is used as a full path on its own and is never combined with DirectoryPath,
            // so creating the directory first only helps when FileName lies inside it.
            if (!File.Exists(FileName))
            {
                // Creating and closing an empty file lets ReadAllText below succeed on a first
                // write, where it returns an empty string.
                File.Create(FileName).Close();
            }

            if (!newFile)
            {
                // Append mode reads the whole existing file into memory and rewrites it with the
                // new text at the end, so each call costs time in proportion to the file's size.
                str = File.ReadAllText(FileName);
            }

            Content = str + Content;

            // Writes the combined text as UTF-8 and replaces whatever the file held before.
            File.WriteAllText(FileName, Content, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="FileName">文件路径</param>
        /// <param name="Content">文件内容</param>
        public static void WriteFile(string FileName, string Content)
        {
            string str = string.Empty;

            // Unlike the overload above, this one never creates the parent directory, so the
            // directory must already exist, and the text is always appended.
            if (!File.Exists(FileName))
            {
                File.Create(FileName).Close();
            }

            str = File.ReadAllText(FileName);

            Content = str + Content;

            File.WriteAllText(FileName, Content, System.Text.Encoding.UTF8);
        }


        public static void FlieDownload(string strContent, string strFileType, string strContentType)
        {
            // Clearing first drops any buffered page output, so the download holds only
            // strContent.
            HttpContext.Current.Response.Clear();
            // The suggested file name is always Templet with the given extension, for example
            // Templet.csv.
            HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment;filename=Templet." + strFileType);
            HttpContext.Current.Response.Charset = "UTF-8";
            HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.UTF8;//设置输出流为UTF-8          
            HttpContext.Current.Response.ContentType = strContentType;//设置输出文件类型
            HttpContext.Current.Response.Write(strContent);
            // Ending the response stops the rest of the ASP.NET request from running normally, so
            // this must be the last thing a caller does with the response.
            HttpContext.Current.Response.End();
        }


        public static void FlieXmlOpen(string strContent)
        {
            // Sends strContent as an XML document shown inline, with no attachment header, and
            // then ends the response the same way FlieDownload does.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "text/xml";  //还可是image/jpeg，text/html等等
            HttpContext.Current.Response.Write(strContent);
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// 数据集转换数据txt下载
        /// </summary>
        /// <param name="oTable">目标数据集合</param>
        /// <param name="sTime">文本格式设置</param>
        public static void DataTableToTXT(DataTable oTable, bool sTime)
        {
            // Writes one line per row with fields separated by ASCII commas, and writes no header
            // line.
            StringBuilder sb = new StringBuilder("");

            foreach (DataRow dr in oTable.Rows)
            {
                // n counts columns from 1, so a comma follows every field except the last; with
                // three columns a row reads a,b,c.
                int n = 1;
                foreach (DataColumn dc in oTable.Columns)
                {
                    string str = string.Empty;
                    if (sTime)
                    {
                        // With sTime set, non-empty DateTime values are parsed back from their
                        // string form and shifted to local time; ToLocalTime treats a value parsed
                        // without an offset as UTC.
                        if (dc.DataType == System.Type.GetType("System.DateTime") && !string.IsNullOrEmpty(dr[dc].ToString()))
                        {
                            DateTime data = DateTime.Parse(dr[dc].ToString());
                            // Both the ASCII comma and the full-width comma become spaces, so a
                            // value cannot add separators to its line.
                            str = data.ToLocalTime().ToString().Replace(",", " ").Replace("，", " ");
                        }
                        else
                        {
                            str = dr[dc].ToString().Replace(",", " ").Replace("，", " ");
                        }
                    }
                    else
                    {
                        str = dr[dc].ToString().Replace(",", " ").Replace("，", " ");
                    }

                    // Removing form feeds, line breaks and tabs keeps every row on one physical
                    // line.
                    str = Regex.Replace(str, @"[\f\n\r\t\v]", string.Empty);
                    sb.Append(str);

                    if (n < oTable.Columns.Count)
                    {
                        sb.Append(",");
                    }
                    n++;
                }
                sb.Append(Environment.NewLine);
            }

            FlieDownload(sb.ToString(), "txt", "text/plain");
        }

        /// <summary>
        /// 数据集转换数据CSV下载
        /// </summary>
        /// <param name="oTable">目标数据集合</param>
        public static void DataTableToCSV(DataTable oTable)
        {
            // Passes sTime as false, so date values are written as they already are.
            FileOperation.DataTableToCSV(oTable, false);
        }
        /// <summary>
        /// 数据集转换数据CSV下载
        /// </summary>
        /// <param name="oTable">目标数据集合</param>
        /// <param name="sTime">文本格式设置</param>
        public static void DataTableToCSV(DataTable oTable, bool sTime)
        {
            // Unlike the text export, the CSV starts with a header line of column names.
            StringBuilder sb = new StringBuilder("");
            int m = 1;
            foreach (DataColumn dc in oTable.Columns)
            {
                // Column names and values are escaped the same way: ASCII commas become full-width
                // commas and double quotes become single quotes, so no field ever needs CSV
                // quoting; a value such as 5,000 "net" comes out as 5，000 'net'.
                sb.Append(dc.ColumnName.Replace(",", "，").Replace("\"", "\'"));
                if (m < oTable.Columns.Count)
                {
                    sb.Append(",");
                }
                m++;
            }
            sb.Append(Environment.NewLine);
            foreach (DataRow dr in oTable.Rows)
            {
                int n = 1;
                foreach (DataColumn dc in oTable.Columns)
                {
                    string str = string.Empty;
                    if (sTime)
                    {
                        // Same date handling as DataTableToTXT: when sTime is true, non-empty
                        // DateTime columns are parsed and shifted to local time.
                        if (dc.DataType == System.Type.GetType("System.DateTime") && !string.IsNullOrEmpty(dr[dc].ToString()))
                        {
                            DateTime data = DateTime.Parse(dr[dc].ToString());
                            str = data.ToLocalTime().ToString().Replace(",", "，").Replace("\"", "\'");
                        }
                        else
                        {
                            str = dr[dc].ToString().Replace(",", "，").Replace("\"", "\'");
                        }
                    }
                    else
                    {
                        str = dr[dc].ToString().Replace(",", "，").Replace("\"", "\'");
                    }

                    str = Regex.Replace(str, @"[\f\n\r\t\v]", string.Empty);
                    sb.Append(str);
                    if (n < oTable.Columns.Count)
                    {
                        sb.Append(",");
                    }
                    n++;
                }
                sb.Append(Environment.NewLine);
            }
            // Sent with a .csv file name and the content type application/ms-excel.
            FlieDownload(sb.ToString(), "csv", "application/ms-excel");
        }



        /// <summary>
        /// 解压zip文件
        /// </summary>
        /// <param name="TargetFile">压缩文件路径</param>
        /// <param name="fileDir">解压目录</param>
        /// <returns>解压后的文件路径</returns>
        public static string unZipFile(string TargetFile, string fileDir)
        {
            // rootFile keeps the name of the last file entry accepted; together with rootDir it
            // forms the returned path.
            string rootFile = string.Empty;
            try
            {
                //读取压缩文件(zip文件)，准备解压缩
                ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                ZipEntry theEntry;
                string path = fileDir;
                //解压出来的文件保存的路径

                string rootDir = string.Empty;
                //根目录下的第一个子文件夹的名称
                if (!Directory.Exists(path)) //判断路径是否存在，不存在则创建文件路径
                {
                    Directory.CreateDirectory(path);
                }
                // Entries are read in archive order, and after GetNextEntry the stream s yields
                // only the current entry's data until that data is used up.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // rootDir is worked out again for every entry. When the entry's folder
                    // contains a backslash, it is cut down to the first folder plus that
                    // backslash, so an entry in folder a\b gives a\.
                    rootDir = Path.GetDirectoryName(theEntry.Name);
                    //获取得子文件夹的名称
                    if (rootDir.IndexOf("\\") >= 0)
                    {
                        rootDir = rootDir.Substring(0, rootDir.IndexOf("\\") + 1);
                    }
                    string dir = Path.GetDirectoryName(theEntry.Name);   //目录
                    string fileName = Path.GetFileName(theEntry.Name);   //文件名
                    // Entries whose resolved full path falls outside fileDir, such as ..\x.txt,
                    // are skipped and nothing is written for them.
                    if (!IsInsideDirectory(fileDir, fileDir + "\\" + theEntry.Name))
                    {
                        continue;
                    }
                    // A directory entry has a folder but no file name; its folder is created under
                    // fileDir and no data is written.
                    if (dir != String.Empty && fileName == String.Empty)
                    {
                        if (!Directory.Exists(fileDir + "\\" + dir))
                        {
                            path = fileDir + "\\" + dir;
                            Directory.CreateDirectory(path);  //生成压缩目录
                        }
                    }
                    else if (dir == String.Empty && fileName != String.Empty)  //直接在根目录中解压文件
                    {
                        // A file at the archive root is written straight into fileDir.
                        path = fileDir;   //根目录下的文件名
                        rootFile = fileName;
                    }
                    else if (dir != String.Empty && fileName != String.Empty)
                    {
                        // For a file in a subfolder, the folder chain is created before writing,
                        // because CreateDirectory builds every missing level.
                        path = fileDir + "\\" + dir;   //根目录下的第一级子文件夹下的文件
                        Directory.CreateDirectory(path);  //生成压缩目录
                        rootFile = fileName;
                    }

                    // When the entry's folder equals the shortened rootDir, path is reset to
                    // fileDir plus rootDir. For a root-level entry both are empty, so path stays
                    // fileDir followed by a separator.
                    if (dir == rootDir)  //判断是不是需要保存在根目录下的文件
                    {
                        path = fileDir + "\\" + rootDir;
                    }
                    if (fileName != String.Empty)
                    {
                        //生成解压目录
                        FileStream streamWriter = File.Create(path + "\\" + fileName);
                        // The entry is copied in 2048-byte chunks; Read returns 0 at the end of
                        // the current entry, which ends the loop.
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            //对压缩文件进行解压读取缩小后的文件
                            size = s.Read(data, 0, data.Length);
                            //将压缩文件真正写入读取的文件
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }


                        streamWriter.Close();  //关闭当前创建的文件

                    }
                }
                s.Close();   //关闭压缩文件，释放内存，否则下次不能解压文件

                // rootDir comes from the last entry read and rootFile from the last file entry
                // accepted. For an archive holding only report.txt at its root, the result is
                // fileDir\report.txt.
                return Path.Combine(fileDir, rootDir, rootFile);  //返回的文件目录结构

            }
            catch (Exception err)
            {
                // Any failure is rethrown as a plain Exception that carries only the message, so
                // the original exception type and stack trace are not passed on.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Resolves both paths to full form and compares them as text without regard to case. The
        /// separator appended to baseDir stops a sibling folder such as C:\out2 from matching
        /// C:\out.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string target)
        {
            string basePath = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(target);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static void RarunZipFile(string TargetFile, string fileDir)
        {
            // Rar.exe is looked up in the site's /Exective/ folder, which is mapped through the
            // current HTTP context, so this only works during a web request.
            string path = System.Web.HttpContext.Current.Server.MapPath("/Exective/");
            // Null paths become empty, double quotes are removed from both paths, and each path is
            // wrapped in quotes so that it stays a single argument.
            Execute(path + "Rar.exe", " e -y -o+ \"" + (TargetFile ?? string.Empty).Replace("\"", string.Empty) + "\" \"" + (fileDir ?? string.Empty).Replace("\"", string.Empty) + "\"");
        }
        /// <summary>
        /// 执行一个外部程序
        /// </summary>
        /// <param name="cmd">执行的命令</param>
        /// <param name="arg">执行参数</param>
        public static void Execute(string cmd, string arg)
        {
            // Starts the program with a hidden window and blocks the calling thread until it
            // exits; the exit code is not checked.
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            psi.FileName = cmd;
            psi.Arguments = arg;
            psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            Process process = new Process();
            process.StartInfo = psi;
            try
            {
                process.Start();
                process.WaitForExit();
                process.Close();
            }
            catch (Exception err)
            {
                // As in unZipFile, only the message of a start or wait failure is rethrown.
                throw new Exception(err.Message);
            }
        }


        /// <summary>
        /// 将PDF文件转换成图片
        /// </summary>
        /// <param name="TargetFile"></param>
        public static void PDFtoJPG(string TargetFile)
        {
            // The whole PDF is read into a byte array and the Document is built over a
            // MemoryStream, so the file handle is released before rendering starts.
            Document document = null;
            using (FileStream fStream = new FileStream(TargetFile, FileMode.Open, FileAccess.Read))
            {
                //读取文件流
                Byte[] bte = new Byte[fStream.Length];
                fStream.Read(bte, 0, bte.GetLength(0));
                document = new Document(new BinaryReader(new MemoryStream(bte)));
            }


            // Images go into a folder named after the PDF without its extension; for
            // C:\docs\report.pdf the folder is C:\docs\report.
            string targetImageFile = TargetFile.Substring(0, TargetFile.Length - new FileInfo(TargetFile).Extension.Length);
            if (document.Pages.Count > 0 && !Directory.Exists(targetImageFile))
            {
                Directory.CreateDirectory(targetImageFile);
            }

            for (int i = 0; i < document.Pages.Count; i++)
            {
                TallComponents.PDF.Rasterizer.Page page = document.Pages[i];
                // PDF page sizes are in points, 72 to the inch, so this scale renders at 300 dots
                // per inch; a 612 by 792 point page becomes a 2550 by 3300 pixel bitmap.
                float dpix = 300f / 72f;
                using (Bitmap bmp = new Bitmap((int)(dpix * page.Width), (int)(dpix * page.Height)))
                {
                    Graphics g = Graphics.FromImage(bmp);
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.ScaleTransform(dpix, dpix);
                    // The background is painted white because a new Bitmap starts fully
                    // transparent, and areas left unpainted would otherwise come out dark in the
                    // JPEG.
                    g.Clear(System.Drawing.Color.White);
                    page.Draw(g);

                    // File names count from Image00.JPG with at least two digits, so the page at
                    // index 10 is saved as Image10.JPG.
                    bmp.Save(targetImageFile + "/Image" + i.ToString("D2") + ".JPG", ImageFormat.Jpeg);
                    g.Dispose();

                }
            }
        }
    }
}
