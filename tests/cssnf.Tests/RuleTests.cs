/*
 * Exercises the helpers the jobs depend on: the Utils line and space rules, the receipt byte
 * conversion, a mailslot round trip, and two Form1 methods invoked by name through Harness.Call.
 * Each Form1 test builds its own Harness, loads receipt lines or a filter set into it, and then
 * checks the returned SEARCH_RESULT list or the updated Filters slot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using cssnf.Slots;
using Newtonsoft.Json;
using Xunit;

namespace cssnf.Tests
{
    /// <summary>
    /// The rules the jobs rest on: Utils' text rules, the receipt decoding, the mailslots, and
    /// Form1's search and server-filter branches.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TextRules_FindStringFindStringPosAndSpaces()
        {
            var lines = new List<string> { "[주문서]", "주소: 역삼동 1", "주소: 두번째" };

            // The first line containing the key wins, so "주소: 두번째" is never reached, and the text
            // after the key keeps its leading space.
            Assert.Equal(" 역삼동 1", Utils.FindString(lines, "주소:"));
            Assert.Equal("", Utils.FindString(lines, "전화"));
            Assert.Equal(1, Utils.FindStringPos(lines, "주소"));
            Assert.Equal(-1, Utils.FindStringPos(lines, "전화"));
            // A null list yields -1 instead of throwing.
            Assert.Equal(-1, Utils.FindStringPos(null, "주소"));
            Assert.Equal("가 나 ", Utils.RemovePrespace(" \t가 나 "));
            Assert.Equal(" 가 나", Utils.RemoveEndspace(" 가 나 \t"));
        }

        [Fact]
        public void ConvertSpecialChars_DropsEscPosCommandsAndDecodesCp949()
        {
            byte[] hangul = Encoding.GetEncoding(949).GetBytes("가격");
            // Command bytes precede the CP949 text, and the expected result shows none of them,
            // nor their parameter bytes, survive.
            var bytes = new List<byte> { 0x1B, (byte)'@', 0x1B, (byte)'!', 0x30, 0x1D, (byte)'!', 0x11, 0x1B, (byte)'a', 0x31, 0x07 };
            bytes.AddRange(hangul);
            // After the three-byte command, 'A' is plain text and is kept, along with CR LF.
            bytes.AddRange(new byte[] { 0x1C, (byte)'&', 0x1B, (byte)'3', 0x41, (byte)'A', 0x0D, 0x0A });
            // The expected output shows that 0x41 following the first GS V command is swallowed as
            // a parameter, while 'B' following the second one is kept.
            bytes.AddRange(new byte[] { 0x1D, (byte)'V', 66, 0x41, 0x1D, (byte)'V', 0x30, (byte)'B', 0x1B, (byte)'d', 0x42, 0x1C, (byte)'.' });

            Assert.Equal("가격A\r\nB", new string(Utils.ConvertSpecialChars(bytes.ToArray(), false)));
        }

        [Fact]
        public void Mailslot_RoundTripSkipsNonJsonAndNeedsAServer()
        {
            // A GUID suffix gives every run its own slot name.
            string name = @"\\.\mailslot\cssnf_test_" + Guid.NewGuid().ToString("N");
            var received = new BlockingCollection<MailslotServer.MAILSLOT_EventArgs>();
            var server = new MailslotServer(IntPtr.Zero, name);
            // The BlockingCollection lets the test wait, with a timeout, for the handler to report
            // a message.
            server.MAILSLOTEventHandler += (s, e) => received.Add((MailslotServer.MAILSLOT_EventArgs)e);
            server.StartServer();
            try
            {
                using (var client = new MailslotClient())
                {
                    client.CreateHandle(name);
                    // Non-JSON text is skipped, so the single message taken below is the JSON one.
                    client.SendMessage("이건 JSON이 아닙니다");
                    client.SendMessage(JsonConvert.SerializeObject(new Mailslot.SERIAL_PORT_JSON_TYPE { protocol = Mailslot.PROTOCOL.SHOP_INFO, data = "{\"가게\":1}" }));
                }

                MailslotServer.MAILSLOT_EventArgs message;
                Assert.True(received.TryTake(out message, 5000));
                Assert.Equal(Mailslot.PROTOCOL.SHOP_INFO, message.protocol);
                Assert.Equal("{\"가게\":1}", message.data);
            }
            finally
            {
                server.StopServer();
            }

            // Once the server is stopped, no slot exists to open, so creating a client handle
            // raises IOException.
            Assert.Throws<IOException>(() => new MailslotClient().CreateHandle(name));
        }

        [Fact]
        public void SearchTextAll_Method1Method2NotFoundAndOutOfRange()
        {
            using (var h = new Harness())
            {
                h.LoadLines(Harness.Receipt);
                var set = Harness.SampleFilter();
                // Method 2 with a locator absent from the receipt yields an empty MEMO value
                // rather than a missing key.
                set.FilterList[(int)FILTER.MEMO].method = 2;
                set.FilterList[(int)FILTER.MEMO].locator = "없는 글자";
                h.Filters[0] = set;

                var results = ((List<SEARCH_RESULT>)h.Call("SearchTextAll")).ToDictionary(r => r.subject, r => r.value);
                Assert.Equal("서울시 강남구 역삼동 123-4 한빛빌라 201호", results["ADDR"]);
                Assert.Equal("15,000", results["AMOUNT"]);
                Assert.Equal("010-1234-5678", results["TELNO"]);
                Assert.Equal("", results["MEMO"]);
                Assert.Equal("", results["PAY_METHOD"]);

                // Searching upward 99 lines lands outside the receipt, so TELNO drops out of the
                // results while the other fields are still found.
                set.FilterList[(int)FILTER.TELNO].updown = "u";
                set.FilterList[(int)FILTER.TELNO].lineNo = 99;
                results = ((List<SEARCH_RESULT>)h.Call("SearchTextAll")).ToDictionary(r => r.subject, r => r.value);
                Assert.Equal("15,000", results["AMOUNT"]);
                Assert.False(results.ContainsKey("TELNO"));
            }
        }

        [Fact]
        public void ServerFilter_WithoutFilterListKeepsTheLocalSet()
        {
            using (var h = new Harness())
            {
                h.Filters[0] = Harness.SampleFilter();

                // A server entry without a filter list leaves the local set untouched.
                h.Call("GetFilterInfoToLocalFilter", 0, new FILTERS { filter_name = "filter", target = "서버" });
                Assert.Equal("[주문서]", h.Filters[0].target);

                // A null CR in the server copy is stored as "N", and the merged list keeps
                // FILTER.MAX entries.
                var server = JsonConvert.DeserializeObject<FILTERS>(JsonConvert.SerializeObject(Harness.SampleFilter("서버")).Replace("\"CR\":\"Y\"", "\"CR\":null"));
                h.Call("GetFilterInfoToLocalFilter", 0, server);
                Assert.Equal("서버", h.Filters[0].target);
                Assert.Equal("N", h.Filters[0].CR);
                Assert.Equal(FILTER.MAX, (FILTER)h.Filters[0].FilterList.Count);
            }
        }
    }
}
