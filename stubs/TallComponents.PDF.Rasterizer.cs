// Stand-in for TallComponents.PDF.Rasterizer, a commercial PDF renderer that no registry serves.
// It reads the page tree of a PDF whose objects are not packed into object streams: the page
// count and each page's /MediaBox, inherited from its parents as the PDF format says. Page.Draw
// paints nothing: a renderer is not rebuilt here.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TallComponents.PDF.Rasterizer
{
    public sealed class Document
    {
        private readonly Dictionary<string, string> objects = new Dictionary<string, string>();

        public Document(BinaryReader reader)
        {
            string text = Encoding.GetEncoding(28591).GetString(reader.ReadBytes((int)reader.BaseStream.Length));
            // A later object of the same number (an incremental update) replaces the earlier one.
            foreach (Match obj in Regex.Matches(text, @"(\d+)\s+\d+\s+obj\b(.*?)\bendobj", RegexOptions.Singleline))
            {
                objects[obj.Groups[1].Value] = obj.Groups[2].Value;
            }
            Pages = new PageCollection();
            Match root = Regex.Match(text, @"/Root\s+(\d+)\s+\d+\s+R");
            Match pages = Regex.Match(root.Success ? Get(root.Groups[1].Value) : string.Empty, @"/Pages\s+(\d+)\s+\d+\s+R");
            if (pages.Success)
            {
                AddPages(pages.Groups[1].Value, new float[4]);
            }
        }

        public PageCollection Pages { get; private set; }

        private string Get(string id)
        {
            string body;
            return objects.TryGetValue(id, out body) ? body : string.Empty;
        }

        private void AddPages(string id, float[] mediaBox)
        {
            string body = Get(id);
            Match box = Regex.Match(body, @"/MediaBox\s*\[\s*([-+\d.]+)\s+([-+\d.]+)\s+([-+\d.]+)\s+([-+\d.]+)\s*\]");
            if (box.Success)
            {
                mediaBox = new float[4];
                for (int i = 0; i < 4; i++)
                {
                    mediaBox[i] = float.Parse(box.Groups[i + 1].Value, CultureInfo.InvariantCulture);
                }
            }
            Match kids = Regex.Match(body, @"/Kids\s*\[([^\]]*)\]");
            if (Regex.IsMatch(body, @"/Type\s*/Pages\b") && kids.Success)
            {
                foreach (Match kid in Regex.Matches(kids.Groups[1].Value, @"(\d+)\s+\d+\s+R"))
                {
                    AddPages(kid.Groups[1].Value, mediaBox);
                }
            }
            else
            {
                Pages.Add(new Page(mediaBox[2] - mediaBox[0], mediaBox[3] - mediaBox[1]));
            }
        }
    }

    public sealed class PageCollection
    {
        private readonly List<Page> pages = new List<Page>();

        public int Count
        {
            get { return pages.Count; }
        }

        public Page this[int index]
        {
            get { return pages[index]; }
        }

        internal void Add(Page page)
        {
            pages.Add(page);
        }
    }

    public sealed class Page
    {
        internal Page(float width, float height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>Width in points (1/72 inch).</summary>
        public float Width { get; private set; }

        /// <summary>Height in points (1/72 inch).</summary>
        public float Height { get; private set; }

        /// <summary>A renderer is not rebuilt: nothing is painted.</summary>
        public void Draw(Graphics graphics)
        {
        }
    }
}
