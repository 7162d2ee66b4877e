/*
 * Appends one line per call, stamped to the millisecond, to the day's UTF-8 log file, creating the
 * folder when it is missing; a failure is written to the console, never thrown.
 */
using System;
using System.IO;
using System.Text;

namespace cssnf
{
    /// <summary>
    /// Appends lines, time first, to Log\yyyyMMdd.log under the working directory.
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// Static, so all instances share one lock and their appends in this process never
        /// interleave.
        /// </summary>
        private static readonly object sync = new object();

        public void writeLine(string msg)
        {
            try
            {
                string dir = Path.Combine(Directory.GetCurrentDirectory(), "Log");
                DateTime now = DateTime.Now;
                lock (sync)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, now.ToString("yyyyMMdd") + ".log"),
                        string.Format("[{0:HH:mm:ss.fff}] {1}{2}", now, msg, Environment.NewLine), Encoding.UTF8);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }
    }
}
