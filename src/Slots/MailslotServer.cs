/*
 * Creates this program's mailslot and polls it from a background thread, turning each UTF-8 JSON
 * message into the event's protocol and data. StartServer has to run first, and when the slot
 * cannot be made it only logs and starts no thread. StopServer clears the flag and closes the
 * handle, and the loop stops at its next check. A message that fails to parse, or whose handler
 * throws, is logged with its text and the loop goes on.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace cssnf.Slots
{
    /// <summary>
    /// Reads this program's mailslot on a background thread and raises MAILSLOTEventHandler on that
    /// thread for each message; the handler marshals to the UI itself.
    /// </summary>
    public class MailslotServer
    {
        private const uint MAILSLOT_NO_MESSAGE = 0xFFFFFFFF;
        private const uint MAILSLOT_WAIT_FOREVER = 0xFFFFFFFF;

        public class MAILSLOT_EventArgs : EventArgs
        {
            public Mailslot.PROTOCOL protocol { get; set; }
            public string data { get; set; }
        }

        public event EventHandler MAILSLOTEventHandler;

        private readonly string slotName;
        private IntPtr hSlot = Utils.INVALID_HANDLE_VALUE;
        /// <summary>
        /// volatile so the reader thread sees StopServer's false instead of a cached value.
        /// </summary>
        private volatile bool running;

        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr CreateMailslot(string lpName, uint nMaxMessageSize, uint lReadTimeout, IntPtr lpSecurityAttributes);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool GetMailslotInfo(IntPtr hMailslot, IntPtr lpMaxMessageSize, out uint lpNextSize, out uint lpMessageCount, IntPtr lpReadTimeout);

        [DllImport("kernel32", SetLastError = true)]
        private static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

        /// <summary>
        /// hwnd is the owner window; messages reach it through the event, not through the window.
        /// </summary>
        public MailslotServer(IntPtr hwnd, string name)
        {
            slotName = name;
        }

        public void StartServer()
        {
            // A maximum size of 0 admits messages of any size; the wait-forever timeout does not
            // come into play, since the loop reads only once a message is reported waiting.
            hSlot = CreateMailslot(slotName, 0, MAILSLOT_WAIT_FOREVER, IntPtr.Zero);
            if (hSlot == Utils.INVALID_HANDLE_VALUE)
            {
                new LogManager().writeLine(string.Format("[{0}] 메일슬롯을 만들지 못했습니다. ({1})", slotName, Marshal.GetLastWin32Error()));
                return;
            }

            running = true;
            new Thread(ReadMessages) { IsBackground = true }.Start();
        }

        public void StopServer()
        {
            running = false;
            if (hSlot != Utils.INVALID_HANDLE_VALUE)
            {
                Utils.CloseHandle(hSlot);
                hSlot = Utils.INVALID_HANDLE_VALUE;
            }
        }

        private void ReadMessages()
        {
            while (running)
            {
                uint nextSize, count;
                // A failed query, as after StopServer closes the handle, and an empty slot are
                // handled alike: sleep 50 ms and test running again.
                if (!GetMailslotInfo(hSlot, IntPtr.Zero, out nextSize, out count, IntPtr.Zero) || nextSize == MAILSLOT_NO_MESSAGE)
                {
                    Thread.Sleep(50);
                    continue;
                }

                // nextSize is the size of the waiting message, so one ReadFile takes it whole.
                byte[] buffer = new byte[nextSize];
                uint read;
                if (!ReadFile(hSlot, buffer, nextSize, out read, IntPtr.Zero))
                    continue;

                string text = Encoding.UTF8.GetString(buffer, 0, (int)read);
                try
                {
                    var message = JsonConvert.DeserializeObject<Mailslot.SERIAL_PORT_JSON_TYPE>(text);
                    // The delegate is copied first so that a handler removed in the meantime
                    // cannot leave a null to call.
                    var handler = MAILSLOTEventHandler;
                    if (handler != null)
                        handler(this, new MAILSLOT_EventArgs { protocol = message.protocol, data = message.data });
                }
                catch (Exception e)
                {
                    new LogManager().writeLine(string.Format("{0}{1}{2}", text, Environment.NewLine, e));
                }
            }
        }
    }
}
