/*
 * Holds the Win32 imports used across the program and helpers for captured printer data: saving
 * and reloading the last capture, turning ESC/POS bytes into text, finding values in lines of that
 * text, and passing raw bytes on to a serial or parallel printer. ConvertSpecialChars calls
 * CommandLength to skip each command. Both print helpers log failures and return normally, so a
 * caller cannot tell whether the bytes went out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;

namespace cssnf
{
    public static class Utils
    {
        private const string INCOMMING_FILE = "IncommingBytes.dat";
        private const byte ESC = 0x1B;
        private const byte FS = 0x1C;
        private const byte GS = 0x1D;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint OPEN_EXISTING = 3;
        /// <summary>
        /// -1 is what CreateFile and CreateMailslot return on failure; the mailslot classes compare
        /// against this value too.
        /// </summary>
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        public enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0000
        }

        /// <summary>
        /// Gives def when the key or file is missing, and copies at most size - 1 characters plus a
        /// terminator into retVal.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", SetLastError = true)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes,
            uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32", SetLastError = true)]
        internal static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SendMessageTimeout(IntPtr hWnd, int msg, IntPtr wParam, ref Form1.COPYDATASTRUCT lParam,
            SendMessageTimeoutFlags fuFlags, uint uTimeout, out UIntPtr lpdwResult);

        /// <summary>
        /// The last capture, kept whole in the working directory (the hidden 파일 읽기 button reads it back).
        /// </summary>
        public static void WriteAllIncommingBytes(byte[] bytes)
        {
            File.WriteAllBytes(Path.Combine(Directory.GetCurrentDirectory(), INCOMMING_FILE), bytes);
        }

        public static byte[] ReadAllIncommingBytes()
        {
            // Throws FileNotFoundException while no capture has been saved under the current
            // working directory.
            return File.ReadAllBytes(Path.Combine(Directory.GetCurrentDirectory(), INCOMMING_FILE));
        }

        /// <summary>
        /// What the POS sent to the printer as text: ESC/POS commands are dropped with their
        /// parameters, other control bytes but CR and LF too, and the rest is code page 949.
        /// </summary>
        public static char[] ConvertSpecialChars(byte[] bytes, bool bLog)
        {
            var text = new List<byte>(bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                // Trace of 1B 40 41: CommandLength(ESC, '@', 'A') is 2, so i moves to 40 and the
                // loop's increment moves it to 41, which is kept as 'A'.
                if (b == ESC || b == GS || b == FS)
                {
                    // Past the end of the buffer the missing bytes count as 0, and a jump beyond
                    // the end simply ends the loop.
                    byte cmd = i + 1 < bytes.Length ? bytes[i + 1] : (byte)0;
                    byte next = i + 2 < bytes.Length ? bytes[i + 2] : (byte)0;
                    i += CommandLength(b, cmd, next) - 1;
                }
                else if (b >= 0x20 || b == '\r' || b == '\n')
                {
                    // Bytes of 0x20 and above are kept whole, so both bytes of a code page 949
                    // character survive; TAB and the other control bytes are dropped.
                    text.Add(b);
                }
            }

            char[] chars = Encoding.GetEncoding(949).GetChars(text.ToArray());
            if (bLog)
            {
                new LogManager().writeLine(new string(chars));
            }

            return chars;
        }

        /// <summary>
        /// The length of an ESC, GS or FS command with its parameters, the prefix included.
        /// </summary>
        private static int CommandLength(byte prefix, byte cmd, byte next)
        {
            if (prefix == FS)
                return 2;
            if (prefix == GS)
            {
                // GS V with 65 or 66 carries one more byte: 1D 56 41 10 is 4 bytes, while 1D 56 00
                // is 3.
                if (cmd == 'V')
                    return (next == 65 || next == 66) ? 4 : 3;
                if (cmd == 'L' || cmd == 'W')
                    return 4;
                // The listed GS commands take one parameter byte; any other GS command is counted
                // as two bytes.
                return "!BHbfhw".IndexOf((char)cmd) >= 0 ? 3 : 2;
            }

            // ESC p takes three parameters, so 1B 70 00 19 FA is 5 bytes.
            if (cmd == 'p')
                return 5;
            // ESC c with 3, 4 or 5 takes one more byte, 4 in all; other ESC c forms fall to the
            // 2-byte default.
            if (cmd == 'c' && (next == '3' || next == '4' || next == '5'))
                return 4;
            // For example, ESC ! n is 3 bytes, while ESC @, which is not listed, is 2.
            return "!-3EGJMRSUVadt{".IndexOf((char)cmd) >= 0 ? 3 : 2;
        }

        /// <summary>
        /// The text to the right of text on the first line that holds it; "" when none does.
        /// </summary>
        public static string FindString(List<string> lines, string text)
        {
            foreach (var line in lines)
            {
                // The match is ordinal and the first matching line wins: for "Total: 12,000" and
                // text "Total:" the result is " 12,000", with the space kept; an empty text
                // returns the whole first line.
                int pos = line.IndexOf(text, StringComparison.Ordinal);
                if (pos >= 0)
                    return line.Substring(pos + text.Length);
            }

            return "";
        }

        /// <summary>
        /// The index of the first line that holds text; -1 when none does or there are no lines.
        /// </summary>
        public static int FindStringPos(List<string> lines, string text)
        {
            if (lines == null)
                return -1;
            return lines.FindIndex(line => line.Contains(text));
        }

        public static string RemovePrespace(string str)
        {
            return str.TrimStart();
        }

        public static string RemoveEndspace(string str)
        {
            return str.TrimEnd();
        }

        public static void PrintToUSBSerail(byte[] bytes, string portName, int baudRate)
        {
            try
            {
                // The port is opened and disposed on each call, with the other settings at the
                // SerialPort defaults (8 data bits, no parity, one stop bit); a port held
                // elsewhere makes Open throw, and that is only logged.
                using (var port = new SerialPort(portName, baudRate))
                {
                    port.Open();
                    port.Write(bytes, 0, bytes.Length);
                    port.Close();
                }
            }
            catch (Exception e)
            {
                new LogManager().writeLine(e.ToString());
            }
        }

        /// <summary>
        /// The parallel port is written through CreateFile, since a FileStream refuses names such as LPT1.
        /// </summary>
        public static void PrintToLPT(byte[] bytes, string portName)
        {
            try
            {
                // Share mode 0 asks for sole access, so the open fails while another handle holds
                // the port.
                IntPtr handle = CreateFile(portName, GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
                if (handle == INVALID_HANDLE_VALUE)
                    throw new IOException(string.Format("[{0}] 포트를 열 수 없습니다. ({1})", portName, Marshal.GetLastWin32Error()));
                try
                {
                    uint written;
                    if (!WriteFile(handle, bytes, (uint)bytes.Length, out written, IntPtr.Zero))
                        throw new IOException(string.Format("[{0}] 포트에 쓰지 못했습니다. ({1})", portName, Marshal.GetLastWin32Error()));
                }
                finally
                {
                    CloseHandle(handle);
                }
            }
            catch (Exception e)
            {
                new LogManager().writeLine(e.ToString());
            }
        }
    }
}
