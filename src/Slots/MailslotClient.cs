/*
 * Writes UTF-8 strings as messages into an existing mailslot; CreateHandle has to succeed before
 * SendMessage, and Dispose closes the handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace cssnf.Slots
{
    /// <summary>
    /// Writes messages to another program's mailslot.
    /// </summary>
    public class MailslotClient : IDisposable
    {
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint FILE_SHARE_READ = 0x00000001;
        private const uint OPEN_EXISTING = 3;

        private IntPtr hSlot = Utils.INVALID_HANDLE_VALUE;

        public void CreateHandle(string name)
        {
            // With OPEN_EXISTING the open fails when the reading program has not created its slot,
            // which raises the IOException below.
            hSlot = Utils.CreateFile(name, GENERIC_WRITE, FILE_SHARE_READ, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if (hSlot == Utils.INVALID_HANDLE_VALUE)
                throw new IOException(string.Format("[{0}] 메일슬롯을 열 수 없습니다. ({1})", name, Marshal.GetLastWin32Error()));
        }

        public void SendMessage(string msg)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(msg);
            uint written;
            // Each call writes one whole message; before CreateHandle the handle is still invalid,
            // so WriteFile fails into the IOException.
            if (!Utils.WriteFile(hSlot, bytes, (uint)bytes.Length, out written, IntPtr.Zero))
                throw new IOException(string.Format("메일슬롯에 쓰지 못했습니다. ({0})", Marshal.GetLastWin32Error()));
        }

        public void Dispose()
        {
            if (hSlot != Utils.INVALID_HANDLE_VALUE)
            {
                Utils.CloseHandle(hSlot);
                // Resetting the handle makes a second Dispose do nothing.
                hSlot = Utils.INVALID_HANDLE_VALUE;
            }
        }
    }
}
