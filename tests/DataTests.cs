/*
 * Tests the data helpers: date columns of a DataTable switched to local time, a table built from
 * key/value XML records, two tables joined on a key column, SQL date clamping, relative time text,
 * week numbers, the stream reader and writer, the RSS collections and the XML-serialisable
 * dictionary. Every test builds its own input in memory, so no state is shared between tests. The
 * time-text checks are the only ones that read the clock, and they do it through offsets from
 * DateTime.Now. ColumnNames lists a table's columns in order for the comparisons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Ralrotix.Utility.Files;
using Ralrotix.Utility.Rss;
using Xunit;

namespace Ralrotix.Utility.Tests
{
    public class DataTests
    {
        [Fact]
        public void SwitchToLocalTimeChangesDateColumnsOnly()
        {
            // The string column holds text that looks like a date, so the test can show that only
            // DateTime-typed columns are converted.
            var table = new DataTable();
            table.Columns.Add("When", typeof(DateTime));
            table.Columns.Add("Name", typeof(string));
            var utc = new DateTime(2024, 3, 1, 8, 0, 0);
            table.Rows.Add(utc, "2024-03-01 08:00");
            // A DBNull date must be left as it is rather than converted or rejected.
            table.Rows.Add(DBNull.Value, "x");

            // Assert.Same shows that the table is changed in place and the same instance is
            // returned.
            Assert.Same(table, DataTableOperation.SwitchToLocalTime(table));
            // The value was built with Kind Unspecified, which DateTime.ToLocalTime treats as UTC,
            // so the expected cell is that converted value.
            Assert.Equal(utc.ToLocalTime(), table.Rows[0]["When"]);
            Assert.Equal("2024-03-01 08:00", table.Rows[0]["Name"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["When"]);
        }

        [Fact]
        public void GetDatableReadsKeyValueRecords()
        {
            // Each <r> becomes a row, and each ADD gives a column from KEY and a cell from VALUE.
            // Columns are added in first-seen order (id, name, city). The third record has no id
            // and is dropped, which leaves two rows.
            var table = DataTableOperation.getDatable(
                "<root>\n <r><ADD KEY=\"id\" VALUE=\"1\"/><ADD KEY=\"name\" VALUE=\"甲\"/></r>\n" +
                " <r><ADD KEY=\"id\" VALUE=\"2\"/><ADD KEY=\"city\"/></r>\n" +
                " <r><ADD KEY=\"name\" VALUE=\"no id\"/></r>\n</root>");
            Assert.Equal(new[] { "id", "name", "city" }, ColumnNames(table));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "1", "甲", DBNull.Value }, table.Rows[0].ItemArray);
            // An ADD with a KEY but no VALUE gives an empty string, while a key a record never
            // mentions gives DBNull.
            Assert.Equal(new object[] { "2", DBNull.Value, "" }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void MergeDataTableJoinsOnKeyIgnoringCase()
        {
            var dt1 = new DataTable("left");
            dt1.Columns.Add("Key");
            dt1.Columns.Add("A", typeof(int));
            dt1.Rows.Add("k1", 1);
            dt1.Rows.Add("k2", 2);
            var dt2 = new DataTable();
            dt2.Columns.Add("key");
            dt2.Columns.Add("B");
            dt2.Rows.Add("K1", "b1");

            // The right table's column "key" and its row "K1" match the left's "Key" and "k1", so
            // the match ignores case.
            var merged = DataTableOperation.MergeDataTable(dt1, dt2, "Key");
            // The merged table takes its name from the first table.
            Assert.Equal("left", merged.TableName);
            Assert.Equal(new[] { "Key", "A", "B" }, ColumnNames(merged));
            // A matched row carries the right table's key text "K1", and A comes back as the
            // string "1", so the merged columns are not kept as their source types.
            Assert.Equal(new object[] { "K1", "1", "b1" }, merged.Rows[0].ItemArray);
            // A left row with no match is kept, with DBNull in the right table's columns.
            Assert.Equal(new object[] { "k2", "2", DBNull.Value }, merged.Rows[1].ItemArray);
        }

        [Fact]
        public void DateTimeManageRules()
        {
            // A date before SQL Server's datetime minimum is raised to that minimum; a later date
            // is returned unchanged.
            Assert.Equal(new DateTime(1753, 1, 1), DateTimeManage.SqlDateTimeMinValue(new DateTime(1700, 5, 5)));
            Assert.Equal(new DateTime(2000, 5, 5), DateTimeManage.SqlDateTimeMinValue(new DateTime(2000, 5, 5)));

            // At 12 minutes 5 seconds old, only whole minutes are shown and the seconds are
            // dropped.
            Assert.Equal("12分钟前", DateTimeManage.GetTimeSpan(DateTime.Now.AddMinutes(-12).AddSeconds(-5), null));
            var old = DateTime.Now.AddDays(-2);
            // A value two days old is given in the format string that was passed.
            Assert.Equal(old.ToString("yyyy-MM-dd"), DateTimeManage.GetTimeSpan(old, "yyyy-MM-dd"));
            var hour = DateTime.Now.AddMinutes(-45);
            // With an empty format, a value 45 minutes old comes back as the plain
            // DateTime.ToString text.
            Assert.Equal(hour.ToString(), DateTimeManage.GetTimeSpan(hour, ""));

            // 1 January 2023 is a Sunday and 1 January 2022 a Saturday.
            Assert.Equal(1, DateTimeManage.getWeekOfYear(new DateTime(2023, 1, 7)));
            // Weeks begin on Sunday, so the first Sunday of the year opens week 2.
            Assert.Equal(2, DateTimeManage.getWeekOfYear(new DateTime(2023, 1, 8)));
            // A year that starts on a Saturday has a one-day week 1, and the Friday after it is
            // already in week 2.
            Assert.Equal(1, DateTimeManage.getWeekOfYear(new DateTime(2022, 1, 1)));
            Assert.Equal(2, DateTimeManage.getWeekOfYear(new DateTime(2022, 1, 7)));
        }

        [Fact]
        public void StreamTranslatorWritesAndReadsOnce()
        {
            var stream = new MemoryStream();
            StreamTranslator.Write(stream, "中文测试");
            // Four Chinese characters take 8 bytes, two per character, under the default encoding.
            Assert.Equal(8, stream.Length);
            stream.Position = 0;
            // Read adds "\n" after the last line even when the text had none.
            Assert.Equal("中文测试\n", StreamTranslator.Read(stream));

            // 50 GB2312 characters are 100 bytes, sent as 75 and 25; 75 characters are 150 bytes.
            foreach (var text in new[] { new string('汉', 50), new string('字', 75) + "\r\nend" })
            {
                stream = new MemoryStream();
                StreamTranslator.Write(stream, text);
                stream.Position = 0;
                // Text is read back line by line, so "\r\n" becomes "\n" and a trailing "\n" is
                // added.
                Assert.Equal(text.Replace("\r\n", "\n") + "\n", StreamTranslator.Read(stream));
            }

            stream = new MemoryStream();
            StreamTranslator.Write(stream, "ünïcode", Encoding.UTF8);
            // With UTF-8 given, the stream holds exactly GetBytes' output, with no byte order mark
            // in front.
            Assert.Equal(Encoding.UTF8.GetBytes("ünïcode"), stream.ToArray());
            stream.Position = 0;
            Assert.Equal("ünïcode\n", StreamTranslator.Read(stream, Encoding.UTF8));
            // An empty stream reads as an empty string, with no trailing "\n".
            Assert.Equal(string.Empty, StreamTranslator.Read(new MemoryStream()));

            // The MemoryStream is not writable. Assert.Throws matches the exact type, so the
            // failure must come out as a plain Exception.
            Assert.Throws<Exception>(() => StreamTranslator.Write(new MemoryStream(new byte[1], false), "x"));
            var closed = new MemoryStream();
            closed.Dispose();
            // A disposed stream likewise makes Read throw a plain Exception.
            Assert.Throws<Exception>(() => StreamTranslator.Read(closed));
        }

        [Fact]
        public void RssCollectionsHoldTheirItems()
        {
            var channels = new ChannelCollection();
            var channel = new Channel();
            // Add returns the new item's index. The same channel can be added twice, giving
            // indexes 0 and 1.
            Assert.Equal(0, channels.Add(channel));
            Assert.Equal(1, channels.Add(channel));
            Assert.Same(channel, channels[1]);
            Assert.Throws<ArgumentNullException>(() => channels.Add(null));

            var items = new ItemCollection();
            var item = new Item();
            items.Add(new Item());
            // The indexer setter replaces the item in place, so the count stays at one.
            items[0] = item;
            Assert.Same(item, items[0]);
            Assert.Single(items);
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var dictionary = new SerializableDictionary<string, int> { { "一", 1 }, { "two", 2 } };
            var serializer = new XmlSerializer(typeof(SerializableDictionary<string, int>));
            var writer = new StringWriter();
            serializer.Serialize(writer, dictionary);

            var copy = (SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString()));
            // After the XML round trip the copy holds the same key/value pairs, including the
            // non-ASCII key.
            Assert.Equal(dictionary, copy);
            // A missing key gives the value type's default (0) instead of throwing.
            Assert.Equal(0, copy["missing"]);
            copy["two"] = 22;
            Assert.Equal(22, copy["two"]);

            var empty = new SerializableDictionary<string, int>();
            writer = new StringWriter();
            serializer.Serialize(writer, empty);
            // An empty dictionary serialises and reads back as empty.
            Assert.Empty((SerializableDictionary<string, int>)serializer.Deserialize(new StringReader(writer.ToString())));

            // An empty dictionary inside another is read past, so the entry after it is read too.
            var nested = new SerializableDictionary<string, SerializableDictionary<string, int>> { { "empty", empty }, { "full", dictionary } };
            serializer = new XmlSerializer(nested.GetType());
            writer = new StringWriter();
            serializer.Serialize(writer, nested);
            var nestedCopy = (SerializableDictionary<string, SerializableDictionary<string, int>>)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Empty(nestedCopy["empty"]);
            Assert.Equal(dictionary, nestedCopy["full"]);
        }

        /// <summary>
        /// Returns the column names in table order, so tests can compare them as a sequence.
        /// </summary>
        private static List<string> ColumnNames(DataTable table)
        {
            var names = new List<string>();
            foreach (DataColumn column in table.Columns)
            {
                names.Add(column.ColumnName);
            }
            return names;
        }
    }
}
