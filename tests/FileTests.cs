/*
 * Tests the file and image helpers against real temporary folders. They cover text writing, zip
 * extraction with SharpZipLib, running an outside program, rendering PDF pages to JPEG, the daily
 * XML error log and thumbnails. NewFolder gives each test a new folder of its own under the temp
 * path, so tests never see each other's files. Nothing is removed afterwards. The Execute test
 * needs /bin/sh, and the log test writes under the test host's base directory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Ralrotix.Utility.Files;
using Ralrotix.Utility.Helper;
using Ralrotix.Utility.Net;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    /// <summary>
    /// Run with MONO_IOMAP=all, as the README's command does: the code builds paths with '\'.
    /// </summary>
    public class FileTests
    {
        private static string NewFolder()
        {
            // A GUID in "N" form makes the name unique for each call.
            var folder = Path.Combine(Path.GetTempPath(), "ralrotix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void WriteFileAppendsOverwritesAndMakesTheFolder()
        {
            // The "made" folder does not exist yet, so the first WriteFile call has to create it.
            var folder = Path.Combine(NewFolder(), "made");
            var file = Path.Combine(folder, "a.txt");
            FileOperation.WriteFile(folder, file, "一");
            FileOperation.WriteFile(folder, file, "二");
            FileOperation.WriteFile(file, "三");
            // Both the folder-and-path form and the path-only form append, and the text is written
            // as UTF-8.
            Assert.Equal("一二三", File.ReadAllText(file, Encoding.UTF8));
            FileOperation.WriteFile(folder, file, "新", true);
            // Passing true overwrites the file instead of appending.
            Assert.Equal("新", File.ReadAllText(file, Encoding.UTF8));
            // The file starts with the UTF-8 preamble.
            Assert.Equal(Encoding.UTF8.GetPreamble(), File.ReadAllBytes(file).Take(3));

            var other = Path.Combine(folder, "b.txt");
            // The path-only form also creates a new file.
            FileOperation.WriteFile(other, "b");
            Assert.Equal("b", File.ReadAllText(other));
        }

        [Fact]
        public void UnZipFileExtractsNestedFoldersAndSkipsEntriesOutside()
        {
            var folder = NewFolder();
            var zip = Path.Combine(folder, "in.zip");
            using (var stream = new ZipOutputStream(File.Create(zip)))
            {
                // The names cover a top-level file, an entry that climbs out with "../", an
                // explicit directory entry and nested files. Directory entries are written with no
                // data.
                foreach (var name in new[] { "root.txt", "../evil.txt", "a/", "a/one.txt", "a/b/two.txt" })
                {
                    stream.PutNextEntry(new ZipEntry(name));
                    if (!name.EndsWith("/"))
                    {
                        var bytes = Encoding.UTF8.GetBytes("内容 " + name);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            var target = Path.Combine(folder, "out");

            // The return value is the path of the last file extracted, and nested folders are made
            // as needed.
            Assert.Equal(Path.Combine(target, "a", "b", "two.txt"), FileOperation.unZipFile(zip, target));
            Assert.Equal("内容 root.txt", File.ReadAllText(Path.Combine(target, "root.txt")));
            Assert.Equal("内容 a/one.txt", File.ReadAllText(Path.Combine(target, "a", "one.txt")));
            Assert.Equal("内容 a/b/two.txt", File.ReadAllText(Path.Combine(target, "a", "b", "two.txt")));
            // The "../" entry must not be written outside the target folder.
            Assert.False(File.Exists(Path.Combine(folder, "evil.txt")));
            // A missing archive makes the method throw a plain Exception.
            Assert.Throws<Exception>(() => FileOperation.unZipFile(Path.Combine(folder, "missing.zip"), target));
        }

        [Fact]
        public void ExecuteRunsAProgramAndWaits()
        {
            var file = Path.Combine(NewFolder(), "ran.txt");
            // With sh -c, the word after the script becomes $0, so "done" is written. The sleep
            // shows that Execute waits for the program to exit; otherwise the file would not be
            // there for the next line.
            FileOperation.Execute("/bin/sh", "-c \"sleep 1; echo $0 > '" + file + "'\" done");
            Assert.Equal("done\n", File.ReadAllText(file));
            // A program that cannot be started gives a plain Exception.
            Assert.Throws<Exception>(() => FileOperation.Execute("/no/such/program", ""));
        }

        [Fact]
        public void PDFtoJPGWritesOneImageAPageAt300Dpi()
        {
            var folder = NewFolder();
            var pdf = Path.Combine(folder, "doc.pdf");
            // The second page inherits its MediaBox from the page tree.
            File.WriteAllText(pdf, "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n" +
                "2 0 obj << /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 144 72] >> endobj\n" +
                "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 72 216] >> endobj\n" +
                "4 0 obj << /Type /Page /Parent 2 0 R >> endobj\n" +
                "trailer << /Root 1 0 R >>\n%%EOF\n");

            // The images go into a folder next to the PDF, named after it without the extension,
            // as Image00.JPG, Image01.JPG and so on.
            FileOperation.PDFtoJPG(pdf);

            var images = Path.Combine(folder, "doc");
            Assert.Equal(2, Directory.GetFiles(images).Length);
            using (var first = Image.FromFile(Path.Combine(images, "Image00.JPG")))
            using (var second = Image.FromFile(Path.Combine(images, "Image01.JPG")))
            {
                // At 300 dpi, each point becomes 300/72 pixels, truncated. The 72×216-point page
                // gives about 300×900 pixels, and the inherited 144×72 box gives about 600×300.
                Assert.Equal(new Size((int)(300f / 72f * 72), (int)(300f / 72f * 216)), first.Size);
                Assert.Equal(new Size((int)(300f / 72f * 144), (int)(300f / 72f * 72)), second.Size);
            }
        }

        [Fact]
        public void WriteLogAppendsErrorsToTodaysFile()
        {
            var date = DateTime.Now;
            // Built as the code builds it (the test host's BaseDirectory has no trailing separator).
            var log = AppDomain.CurrentDomain.BaseDirectory + "ErrorLog/" + date.Year + "/" + date.Month + "/" + date.ToString("yyyyMMdd") + ".xml";
            // Deleting today's log first means only this test's two entries are counted.
            // File.Delete does not throw when the file is absent.
            File.Delete(log);

            ErrorHelper.WriteLog(new InvalidOperationException("第一"));
            ErrorHelper.WriteLog(new ArgumentException("second"));

            var doc = new XmlDocument();
            doc.Load(log);
            // Each call appends one error element under the Error root. The element records the
            // short type name, the message and the time.
            var errors = doc.SelectNodes("/Error/error");
            Assert.Equal(2, errors.Count);
            Assert.Equal("InvalidOperationException", errors[0]["type"].InnerText);
            Assert.Equal("第一", errors[0]["message"].InnerText);
            Assert.Equal("second", errors[1]["message"].InnerText);
            // The written time parses back, and it falls within the last minute.
            Assert.True(DateTime.Parse(errors[1]["datetime"].InnerText) > date.AddMinutes(-1));
        }

        [Fact]
        public void MakeThumNailSizesInEachMode()
        {
            var folder = NewFolder();
            var source = Path.Combine(folder, "source.png");
            // The 400×300 source is red with a 17-row blue band at the top, so the crop can be
            // checked by colour.
            using (var image = new Bitmap(400, 300))
            {
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(Color.Red);
                    g.FillRectangle(Brushes.Blue, 0, 0, 400, 17);
                }
                image.Save(source, System.Drawing.Imaging.ImageFormat.Png);
            }

            // HW forces 120×80. W keeps the width: 300·120/400 = 90 high. H keeps the height:
            // 400·80/300 = 106.67, truncated to 106 wide. Cut gives 120×80 by cropping. An unknown
            // mode also gives 120×80.
            foreach (var mode in new[] { new { Model = "HW", Size = new Size(120, 80) }, new { Model = "W", Size = new Size(120, 90) },
                new { Model = "H", Size = new Size(106, 80) }, new { Model = "Cut", Size = new Size(120, 80) }, new { Model = "other", Size = new Size(120, 80) } })
            {
                var thumb = Path.Combine(folder, mode.Model + ".jpg");
                Img.MakeThumNail(source, thumb, 120, 80, mode.Model);
                using (var image = (Bitmap)Image.FromFile(thumb))
                {
                    Assert.Equal(mode.Size, image.Size);
                    if (mode.Model == "Cut")
                    {
                        // The centred crop leaves out the blue band at the top of the source.
                        Assert.True(image.GetPixel(60, 1).R > 200);
                    }
                }
            }
        }
    }
}
