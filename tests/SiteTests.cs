/*
 * Integration tests that drive the example site over HTTP and check the exact bytes, headers and
 * side effects each job of Jobs.aspx produces. Every test funnels through Send, which issues one
 * request with an optional form body, cookie jar and extra headers, and buffers the whole reply.
 * Query builds the query strings and form bodies from alternating key and value arguments. The RAR
 * test also builds its own archive in memory with Rar, and the error test reads the log file the
 * site writes to disk, so the site must run from the example folder on this machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Checksum;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    /// <summary>
    /// Runs against the example site that scripts/site.sh starts on 127.0.0.1:8089.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// Every test except the master page and error page checks addresses this one page,
        /// choosing behaviour through the job parameter.
        /// </summary>
        private const string Jobs = "http://127.0.0.1:8089/Jobs.aspx";

        /// <summary>
        /// Buffered copy of a response, so assertions can run after the underlying response has
        /// been disposed.
        /// </summary>
        private sealed class Reply
        {
            public HttpStatusCode Status;
            public WebHeaderCollection Headers;
            public byte[] Bytes;
            /// <summary>
            /// Decoded afresh on each access; binary replies such as the GIF should be read through
            /// Bytes instead.
            /// </summary>
            public string Body { get { return Encoding.UTF8.GetString(Bytes); } }
        }

        /// <summary>
        /// A non-null form switches the request to a URL-encoded POST; a shared CookieContainer
        /// lets several calls reuse one session, while null gives each call a fresh jar and so a
        /// new session.
        /// </summary>
        private static Reply Send(string url, string form = null, CookieContainer cookies = null, IDictionary<string, string> headers = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            // Redirects are not followed so the error test can see the 302 status and its Location
            // header itself.
            request.AllowAutoRedirect = false;
            request.CookieContainer = cookies ?? new CookieContainer();
            foreach (var header in headers ?? new Dictionary<string, string>())
            {
                request.Headers[header.Key] = header.Value;
            }
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                var bytes = Encoding.UTF8.GetBytes(form);
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            // HttpWebRequest throws a WebException for 4xx and 5xx statuses, so such a reply fails
            // the test here rather than at an assertion.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var body = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(body);
                return new Reply { Status = response.StatusCode, Headers = response.Headers, Bytes = body.ToArray() };
            }
        }

        /// <summary>
        /// Arguments alternate key, value; only values are escaped, so keys must already be
        /// URL-safe, and an odd count makes pairs[i + 1] throw. For example Query("job", "ip", "k",
        /// "a b") gives "job=ip&amp;k=a%20b".
        /// </summary>
        private static string Query(params string[] pairs)
        {
            var parts = new List<string>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                parts.Add(pairs[i] + "=" + Uri.EscapeDataString(pairs[i + 1]));
            }
            return string.Join("&", parts);
        }

        [Fact]
        public void DistrictInfoXMLFromTheSiteFilesWithTheCache()
        {
            var reply = Send(Jobs + "?" + Query("job", "district", "id", "11|1101|110101", "name", "广东省|广州市|白云区",
                "district", "白云区", "province", "44", "township", "景山街道"));
            // Each line of the body is the answer to one lookup against the district data, in the
            // order the site runs them.
            Assert.Equal("北京市东城区\n44|4401|440111\n广东省广州市白云区|44|4401|440111\n广州市:510000,深圳市:518000|True\n110101002\n", reply.Body);
            // An unknown district still yields a line, with an empty name and zeros for the codes.
            Assert.Equal("|0|0|0\n", Send(Jobs + "?" + Query("job", "district", "district", "无此区")).Body);
        }

        [Fact]
        public void DownloadsAndXml()
        {
            var reply = Send(Jobs + "?" + Query("job", "download", "content", "中文,\"q\"", "type", "txt", "contentType", "text/plain"));
            Assert.Equal("attachment;filename=Templet.txt", reply.Headers["Content-Disposition"]);
            Assert.Equal("text/plain; charset=UTF-8", reply.Headers["Content-Type"]);
            Assert.Equal("中文,\"q\"", reply.Body);

            reply = Send(Jobs + "?" + Query("job", "xml", "content", "<a>1</a>"));
            Assert.StartsWith("text/xml", reply.Headers["Content-Type"]);
            Assert.Equal("<a>1</a>", reply.Body);
        }

        [Fact]
        public void DataTableToTXTAndCSV()
        {
            var time = "2024-03-01 08:00:00";
            // Repeating the same three keys in one form body makes the site read two rows; the
            // first row carries a comma, double quotes, a CRLF and a full-width comma to show how
            // each format cleans them.
            var form = Query("name", "a,b", "note", "say \"hi\"\r\nthere，too", "time", time) + "&" + Query("name", "c", "note", "", "time", time);
            // Expected times are formatted in the test process, so the site must share this
            // process's time zone and culture for the strings to match.
            var local = DateTime.Parse(time).ToLocalTime().ToString();
            var plain = DateTime.Parse(time).ToString();

            var txt = Send(Jobs + "?job=txt&sTime=true", form);
            Assert.Equal("attachment;filename=Templet.txt", txt.Headers["Content-Disposition"]);
            Assert.Equal("text/plain; charset=UTF-8", txt.Headers["Content-Type"]);
            // In the text export the comma and full-width comma both become spaces, the CRLF is
            // dropped, quotes survive and there is no header row; sTime=true writes the time
            // converted to local time.
            Assert.Equal("a b,say \"hi\"there too," + local + "\nc,," + local + "\n", txt.Body);
            Assert.Equal("a b,say \"hi\"there too," + plain + "\nc,," + plain + "\n", Send(Jobs + "?job=txt&sTime=false", form).Body);

            var csv = Send(Jobs + "?job=csv", form);
            Assert.Equal("attachment;filename=Templet.csv", csv.Headers["Content-Disposition"]);
            Assert.Equal("application/ms-excel; charset=UTF-8", csv.Headers["Content-Type"]);
            // The CSV export adds a header row, turns the half-width comma into a full-width one
            // so it cannot split a field, swaps double quotes for single quotes and drops the
            // CRLF; without sTime the time is left as parsed.
            Assert.Equal("Name,Note,Time\na，b,say 'hi'there，too," + plain + "\nc,," + plain + "\n", csv.Body);
            Assert.EndsWith("c,," + local + "\n", Send(Jobs + "?job=csv&sTime=true", form).Body);
        }

        /// <summary>
        /// A RAR 4 archive of stored entries, written byte by byte: the marker block, the archive
        /// header, one file header (with its data) per entry and the end block.
        /// </summary>
        private static byte[] Rar(params KeyValuePair<string, string>[] files)
        {
            // Starts with the fixed seven-byte marker block, which carries no CRC computed here.
            var archive = new MemoryStream();
            archive.Write(new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07, 0x00 }, 0, 7);
            // Writes one block: type, flags and total size (the 2-byte CRC plus 5 header bytes
            // plus the body, hence 7 + body.Length) are assembled first so the CRC can cover them,
            // then only the low 16 bits of that CRC are written ahead of them.
            Action<byte, ushort, byte[]> block = (type, flags, body) =>
            {
                var head = new MemoryStream();
                var writer = new BinaryWriter(head);
                writer.Write(type);
                writer.Write(flags);
                writer.Write((ushort)(7 + body.Length));
                writer.Write(body);
                var crc = new Crc32();
                crc.Update(head.ToArray());
                new BinaryWriter(archive).Write((ushort)(crc.Value & 0xFFFF));
                head.WriteTo(archive);
            };
            // Archive header whose body is six zero bytes.
            block(0x73, 0, new byte[6]);
            foreach (var file in files)
            {
                // Contents are UTF-8 but names are ASCII, so keys must stay ASCII for the entry
                // names to survive.
                var data = Encoding.UTF8.GetBytes(file.Value);
                var name = Encoding.ASCII.GetBytes(file.Key);
                var crc = new Crc32();
                // This full 32-bit CRC is of the file data only, unlike the truncated header CRC
                // that block computes.
                crc.Update(data);
                var body = new MemoryStream();
                var writer = new BinaryWriter(body);
                writer.Write(data.Length); // packed size
                writer.Write(data.Length); // unpacked size
                writer.Write((byte)2); // made on Windows
                writer.Write((uint)crc.Value);
                writer.Write(0x5A8E0000); // DOS date and time
                writer.Write((byte)20); // version 2.0 to extract
                writer.Write((byte)0x30); // stored
                writer.Write((ushort)name.Length);
                writer.Write(0x20); // archive attribute
                writer.Write(name);
                // The header goes out first and the raw data follows it directly, since entries
                // are stored uncompressed and the packed size equals the data length.
                block(0x74, 0x8000, body.ToArray());
                archive.Write(data, 0, data.Length);
            }
            // End block with an empty body, giving a 7-byte block.
            block(0x7B, 0x4000, new byte[0]);
            return archive.ToArray();
        }

        [Fact]
        public void RarunZipFileExtractsWithoutPaths()
        {
            // A fresh GUID-named folder keeps runs from seeing each other's files; it is not
            // removed afterwards.
            var folder = Path.Combine(Path.GetTempPath(), "ralrotix-rar-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var archive = Path.Combine(folder, "in.rar");
            File.WriteAllBytes(archive, Rar(new KeyValuePair<string, string>("a.txt", "甲"), new KeyValuePair<string, string>("dir\\b.txt", "乙")));
            var target = Path.Combine(folder, "out");
            Directory.CreateDirectory(target);
            // A stale a.txt shows that extraction overwrites existing files.
            File.WriteAllText(Path.Combine(target, "a.txt"), "old");

            Assert.Equal("extracted\n", Send(Jobs + "?" + Query("job", "rar", "file", archive, "dir", target)).Body);
            // The entry stored under dir\ lands directly in the target folder, with no subfolder
            // created.
            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("甲", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("乙", File.ReadAllText(Path.Combine(target, "b.txt")));
        }

        [Fact]
        public void GlobalCountsOnlineSessions()
        {
            // Two cookie jars act as two separate browser sessions.
            CookieContainer first = new CookieContainer(), second = new CookieContainer();
            // The baseline already includes the session this first call starts.
            int count = int.Parse(Send(Jobs + "?job=online", null, first).Body);
            Assert.Equal(count + 1, int.Parse(Send(Jobs + "?job=online", null, second).Body));
            // Returning with the first session's cookie reuses that session, so the count does not
            // rise again.
            Assert.Equal(count + 1, int.Parse(Send(Jobs + "?job=online", null, first).Body));
            Send(Jobs + "?job=abandon", null, first);
            // Abandoning the first session removes it from the count seen by the second.
            Assert.Equal(count, int.Parse(Send(Jobs + "?job=online", null, second).Body));
        }

        [Fact]
        public void GlobalLogsErrorsAndRedirects()
        {
            // A GUID keeps the message unique, so the last logged entry can be matched to this
            // request alone.
            var message = "boom-" + Guid.NewGuid().ToString("N");
            var reply = Send(Jobs + "?" + Query("job", "error", "message", message));
            Assert.Equal(HttpStatusCode.Found, reply.Status);
            Assert.Equal("/Error/Error.html", reply.Headers["Location"]);
            Assert.Contains("An error occurred", Send("http://127.0.0.1:8089/Error/Error.html").Body);

            var date = DateTime.Now;
            // The log sits four folders above the test's base directory, under example/ErrorLog,
            // in year and unpadded month subfolders named by day, matching the site's use of the
            // current date.
            var log = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example/ErrorLog",
                date.Year.ToString(), date.Month.ToString(), date.ToString("yyyyMMdd") + ".xml"));
            var doc = new XmlDocument();
            doc.Load(log);
            // The daily log accumulates entries, so the newest error is the last node.
            var error = doc.SelectNodes("/Error/error").Cast<XmlNode>().Last();
            Assert.Equal(message, error["message"].InnerText);
            // The message is hex only, so escaping leaves it unchanged and the logged URL equals
            // the one sent.
            Assert.Equal(Jobs + "?job=error&message=" + message, error["url"].InnerText);
            Assert.Equal("127.0.0.1", error["ip"].InnerText);
        }

        [Fact]
        public void GetUserIPFromTheAddressOrTheProxyHeaders()
        {
            // With no proxy headers the connection address is used.
            Assert.Equal("127.0.0.1", Send(Jobs + "?job=ip").Body);
            Func<Dictionary<string, string>, string> ip = headers => Send(Jobs + "?job=ip", null, null, headers).Body;
            // With a Via header the forwarded list is believed and its first entry is taken when
            // it is public.
            Assert.Equal("203.0.113.7", ip(new Dictionary<string, string> { { "Via", "1.1 proxy" }, { "X-Forwarded-For", "203.0.113.7, 198.51.100.9" } }));
            // A private-range first entry is skipped in favour of the next one.
            Assert.Equal("198.51.100.9", ip(new Dictionary<string, string> { { "Via", "1.1 proxy" }, { "X-Forwarded-For", "192.168.1.5, 198.51.100.9" } }));
            // When the list holds only a private-range address, that address is still returned.
            Assert.Equal("192.168.1.5", ip(new Dictionary<string, string> { { "Via", "1.1 proxy" }, { "X-Forwarded-For", "192.168.1.5" } }));
            // Without a proxy the client wrote the header itself.
            Assert.Equal("127.0.0.1", ip(new Dictionary<string, string> { { "X-Forwarded-For", "203.0.113.7" } }));
        }

        [Fact]
        public void PagePostWritesTheSelfSubmittingForm()
        {
            var body = Send(Jobs + "?" + Query("job", "post", "action", "/next.aspx", "k", "\"<v>&", "n", "1")).Body;
            Assert.Contains("<form id=\"form1\" action=\"/next.aspx\" method=\"post\">", body);
            // Double quotes, < and & are encoded in attribute values, while > is left as is.
            Assert.Contains("<input type=\"hidden\" name=\"k\" value=\"&quot;&lt;v>&amp;\">", body);
            Assert.Contains("<input type=\"hidden\" name=\"n\" value=\"1\">", body);
            // The job parameter that selects this behaviour is not copied into the form.
            Assert.DoesNotContain("name=\"job\"", body);
            // The script comes before the form in the body.
            Assert.StartsWith("<script", body);
        }

        [Fact]
        public void ContentPageRendersInsideTheMaster()
        {
            var body = Send("http://127.0.0.1:8089/Default.aspx").Body;
            Assert.Matches("<h1>Ralrotix.Utility example site</h1>\\s*<p>This content page renders inside Site.master", body);
        }

        [Fact]
        public void SqlOutPutWritesTheStatementAndParameters()
        {
            // The statement is followed by one name:type:value line per parameter, each ended by a
            // br tag.
            Assert.Equal("SELECT * FROM t WHERE id = @id<br />@id:String:7<br />",
                Send(Jobs + "?" + Query("job", "sql", "sql", "SELECT * FROM t WHERE id = @id", "name", "@id", "value", "7")).Body);
        }

        [Fact]
        public void CreateImageWritesAGif()
        {
            var reply = Send(Jobs + "?job=image&code=AB12C");
            Assert.Equal("image/Gif", reply.Headers["Content-Type"]);
            Assert.Equal("GIF", Encoding.ASCII.GetString(reply.Bytes, 0, 3));
            // Bytes 6 and 8 of a GIF header hold the little-endian logical screen width and
            // height.
            Assert.Equal(63, BitConverter.ToUInt16(reply.Bytes, 6));
            Assert.Equal(22, BitConverter.ToUInt16(reply.Bytes, 8));
            // A blank code produces an empty body rather than an image.
            Assert.Empty(Send(Jobs + "?job=image&code=%20").Bytes);
        }
    }
}
