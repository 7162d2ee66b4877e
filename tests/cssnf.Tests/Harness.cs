/*
 * Sets up one Form1 the way the shop program would run it and gives tests a way into its private
 * parts. The constructor makes a fresh temporary working directory and points WIN32_STUB_LOG into
 * it. It starts a ReceiptApiServer on a free loopback port, writes that URL to FoodShop.ini, and
 * creates Form1's window without showing it. Get, Set, Call and Click reach Form1's private
 * members by reflection. SendShopInfo and Send go straight into WndProc, Print appends to the file
 * the port monitor follows, and Pump runs the message loop until a condition holds. A 50 ms timer
 * records and closes every MessageBoxForm. Tests run one at a time because the working directory
 * and the environment variable belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using ReceiptApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cssnf.Tests
{
    /// <summary>
    /// Plays the shop program's part: a Form1 with its handle but never shown, in its own working
    /// directory, with the receipt-api stand-in on a free loopback port (FoodShop.ini's URL), and
    /// every MessageBox recorded and closed.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        /// <summary>
        /// Instance members of both kinds, so private fields, handlers and WndProc are found;
        /// static members such as slotServer need their own flags.
        /// </summary>
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        public const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// WM_USER (0x0400) plus 100.
        /// </summary>
        public const int UM_AUTO_RECEIPT_FILTER_SETTING = 0x0400 + 100;

        // A receipt as the POS sends it: ESC/POS commands around code page 949 text.
        public static readonly byte[] Receipt = Encoding.GetEncoding(949).GetBytes(
            "\x1b@[주문서]\r\n주소: 서울시 강남구 역삼동 123-4 한빛빌라 201호\r\n\x1b!\x10금액: 15,000원\r\n" +
            "전화번호\r\n010-1234-5678\r\n요청: 문 앞에 두세요\r\n\x1dV\x42\x00");

        /// <summary>
        /// A new directory for each harness, so no test sees another test's ini, port or capture
        /// files.
        /// </summary>
        public readonly string Dir;
        public readonly ReceiptApiServer Api;
        public readonly Form1 Form;
        /// <summary>
        /// Texts of the message boxes closed so far, in order; both writer and reader take its
        /// lock.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// Field initialisers run before the constructor body, so this keeps the directory from
        /// before SetCurrentDirectory, and Dispose can return to it.
        /// </summary>
        private readonly string previousDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// A Forms timer only ticks while messages are pumped: in Pump, or inside a modal
        /// MessageBox's own loop, which is how a box that blocks Form1 gets closed.
        /// </summary>
        private readonly System.Windows.Forms.Timer boxCloser = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// A box whose Close was queued with BeginInvoke can still be open on the next tick; this
        /// set keeps it from being recorded twice.
        /// </summary>
        private readonly HashSet<Form> closing = new HashSet<Form>();

        public Harness()
        {
            Dir = Path.Combine(Path.GetTempPath(), "cssnf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // Files Form1 opens by relative name end up in Dir; tests read filter.ini and
            // IncommingBytes.dat from there.
            Directory.SetCurrentDirectory(Dir);
            Environment.SetEnvironmentVariable("WIN32_STUB_LOG", Path.Combine(Dir, "win32.log"));
            // Binding port 0 lets the system choose a free port. The listener is stopped so that
            // ReceiptApiServer can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Api = new ReceiptApiServer(port);
            Api.Start();
            // The trailing slash matters: tests build endpoints by appending a name such as
            // GetShopFilter to Form1's Url.
            Utils.WritePrivateProfileString("설정", "URL", "http://127.0.0.1:" + port + "/", Path.Combine(Dir, "FoodShop.ini"));
            Form = new Form1();
            // Reading Handle creates the window without showing it; WndProc calls and BeginInvoke
            // need it.
            Assert.NotEqual(IntPtr.Zero, Form.Handle);
            // Form1's timer of this name is set to 100 ms so its ticks come well within Pump's
            // 8-second default.
            Get<System.Windows.Forms.Timer>("mSerialPortDataEnd").Interval = 100;
            boxCloser.Tick += (s, e) => CloseBoxes();
            boxCloser.Start();
        }

        public T Get<T>(string field)
        {
            // A wrong name makes GetField return null and throws here. T must be the field's exact
            // type, because a boxed int only unboxes to int.
            return (T)typeof(Form1).GetField(field, Members).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            typeof(Form1).GetField(field, Members).SetValue(Form, value);
        }

        public object Call(string method, params object[] args)
        {
            // Exceptions from the called method come back wrapped in TargetInvocationException,
            // and args must match the parameters.
            return typeof(Form1).GetMethod(method, Members).Invoke(Form, args);
        }

        /// <summary>An event handler of Form1, as its control raises it.</summary>
        public void Click(string handler, object sender = null)
        {
            // Handlers that read their sender, such as the shared filter-set radio handler, need
            // the control passed as sender.
            Call(handler, sender, EventArgs.Empty);
        }

        public List<FILTERS> Filters
        {
            get { return Get<List<FILTERS>>("m_listFilterInfo"); }
        }

        /// <summary>
        /// Polls done while DoEvents runs the monitor's posted OnWrite callbacks, BeginInvoke calls
        /// and Form1's timers. Example: 8000 ms in 10 ms sleeps gives up to about 800 rounds. The
        /// final done() makes a condition met at the deadline count as success.
        /// </summary>
        public bool Pump(Func<bool> done, int timeoutMs = 8000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            return done();
        }

        public void Send(int msg, IntPtr lParam)
        {
            // WndProc is called directly rather than through the queue, so Form1 handles the
            // message on the test thread before Send returns; wParam is always zero.
            var args = new object[] { Message.Create(Form.Handle, msg, IntPtr.Zero, lParam) };
            typeof(Form1).GetMethod("WndProc", Members).Invoke(Form, args);
        }

        /// <summary>The shop program's WM_COPYDATA (dwData 3) with its JSON; the port is a file here.</summary>
        public void SendShopInfo(string port = "COM3")
        {
            // The port monitor needs the file to exist and starts at its current end, so an empty
            // file means every later Print is seen.
            File.WriteAllBytes(Path.Combine(Dir, port), new byte[0]);
            string json = "{\"ShopInfo\":{\"port\":\"" + port + "\",\"cccode\":\"C001\",\"shop_cd\":\"S01\"}}";
            Type type = typeof(Form1).GetNestedType("COPYDATASTRUCT", BindingFlags.NonPublic);
            object cd = Activator.CreateInstance(type);
            type.GetField("dwData").SetValue(cd, (IntPtr)3);
            // Byte count of the UTF-8 text plus one for a terminating zero; for example, a
            // 70-character ASCII JSON gives 71.
            type.GetField("cbData").SetValue(cd, Encoding.UTF8.GetByteCount(json) + 1);
            type.GetField("lpData").SetValue(cd, json);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(type));
            // StructureToPtr also allocates unmanaged memory for the lpData string.
            // DestroyStructure frees that memory and has to run before FreeHGlobal releases the
            // block that holds its pointer.
            Marshal.StructureToPtr(cd, p, false);
            Send(WM_COPYDATA, p);
            Marshal.DestroyStructure(p, type);
            Marshal.FreeHGlobal(p);
        }

        /// <summary>The POS prints: the bytes are appended to the port's file.</summary>
        public void Print(byte[] bytes, string port = "COM3")
        {
            // Append writes after the bytes already there. FileShare.ReadWrite allows the
            // monitor's open read stream, and the monitor's own sharing allows this writer.
            using (var stream = new FileStream(Path.Combine(Dir, port), FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The last WM_COPYDATA JSON with dwData 4 that reached the shop's window, or null.</summary>
        public JObject SentToShop()
        {
            // Only the last matching line counts. The text after " data=" (6 characters) goes
            // through Regex.Unescape so that escapes in the log line become characters before JSON
            // parsing.
            string line = StubLog().Split('\n').LastOrDefault(l => l.Contains("dwData=4 data="));
            return line == null ? null : JObject.Parse(Regex.Unescape(line.Substring(line.IndexOf(" data=") + 6)));
        }

        public string StubLog()
        {
            string log = Path.Combine(Dir, "win32.log");
            // Empty until something writes the log, so Contains checks give false rather than
            // throwing.
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        /// <summary>
        /// Filter set 1 for Receipt: 주소 and 금액 by method 1, 전화번호 by method 2, CR on.
        /// </summary>
        public static FILTERS SampleFilter(string target = "[주문서]")
        {
            var set = new FILTERS("filter") { target = target, CR = "Y" };
            set.FilterList[(int)FILTER.ADDR].method = 1;
            set.FilterList[(int)FILTER.ADDR].searchText = "주소:";
            set.FilterList[(int)FILTER.AMOUNT].method = 1;
            set.FilterList[(int)FILTER.AMOUNT].searchText = "금액:";
            // The capture test expects the 15,000 result without this suffix.
            set.FilterList[(int)FILTER.AMOUNT].special1 = "원";
            set.FilterList[(int)FILTER.TELNO].method = 2;
            set.FilterList[(int)FILTER.TELNO].locator = "전화번호";
            set.FilterList[(int)FILTER.TELNO].updown = "d";
            // Method 2 finds the line holding the locator, then takes the line lineNo steps down
            // ("d"), which in Receipt is the phone number.
            set.FilterList[(int)FILTER.TELNO].lineNo = 1;
            return set;
        }

        /// <summary>Filter set 1 takes SampleFilter and is saved to filter.ini and the server by Form1.</summary>
        public void SaveSampleFilter(string target = "[주문서]")
        {
            // Filters returns Form1's own list, so this replaces set 1 inside the form.
            Filters[0] = SampleFilter(target);
            // Checked to match the set's CR "Y" before Form1 saves the profile.
            Get<CheckBox>("chkCRUse").Checked = true;
            Call("SaveFilterProfile");
        }

        public void LoadLines(byte[] bytes)
        {
            // Puts the bytes through the same conversion a capture uses, so the check buttons can
            // be tested without the port.
            Call("MakeCharsToStringList", Utils.ConvertSpecialChars(bytes, false));
        }

        private void CloseBoxes()
        {
            Form[] open;
            try
            {
                // OpenForms throws if it changes during enumeration; ToArray takes a snapshot
                // before any box is closed.
                open = Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return; // another thread's box was opening; the next tick sees it
            }

            // Boxes are matched by type name. closing.Add is reached only for MessageBoxForm and
            // returns false for a box already handled.
            foreach (Form box in open.Where(f => f.GetType().Name == "MessageBoxForm" && closing.Add(f)))
            {
                lock (Boxes)
                    Boxes.Add((string)box.GetType().GetField("msgbox_text", Members).GetValue(box));
                // A box opened on another thread has to be closed on that thread, so Close is
                // queued there.
                if (box.InvokeRequired)
                    box.BeginInvoke(new MethodInvoker(box.Close));
                else
                    box.Close();
            }
        }

        public bool HasBox(string text)
        {
            lock (Boxes)
                return Boxes.Contains(text);
        }

        public void Dispose()
        {
            // Stopped first so no tick runs against a disposed form.
            boxCloser.Stop();
            if (!Form.IsDisposed)
                Form.Dispose();
            Api.Stop();
            // The working directory is restored before Delete because Windows won't delete the
            // current directory; Delete removes Dir and everything in it.
            Directory.SetCurrentDirectory(previousDir);
            Directory.Delete(Dir, true);
        }
    }
}
