// Stand-in for the serial port monitor ActiveX control (AxspsnifferLib.AxSerialPortMonitorAx), a
// device driver's control that sees what other programs write to a COM port. Here a file stands for
// the port: Start(port) follows the file named port, from its current end, and raises OnWrite with
// each new chunk on the thread that called Start, as the real control raises its events on the UI
// thread. A file has no modem lines, so OnDTR and OnDSR are never raised.
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AxspsnifferLib
{
    public delegate void _ISerialPortMonitorAxEvents_OnWriteEventHandler(object sender, _ISerialPortMonitorAxEvents_OnWriteEvent e);
    public delegate void _ISerialPortMonitorAxEvents_OnDTREventHandler(object sender, _ISerialPortMonitorAxEvents_OnDTREvent e);
    public delegate void _ISerialPortMonitorAxEvents_OnDSREventHandler(object sender, _ISerialPortMonitorAxEvents_OnDSREvent e);

    public class _ISerialPortMonitorAxEvents_OnWriteEvent
    {
        public object data;

        public _ISerialPortMonitorAxEvents_OnWriteEvent(object data)
        {
            this.data = data;
        }
    }

    public class _ISerialPortMonitorAxEvents_OnDTREvent
    {
    }

    public class _ISerialPortMonitorAxEvents_OnDSREvent
    {
    }

    public class AxSerialPortMonitorAx : Control, ISupportInitialize
    {
        private Thread follower;
        private ManualResetEvent stopping;

        public event _ISerialPortMonitorAxEvents_OnWriteEventHandler OnWrite;
#pragma warning disable 67
        public event _ISerialPortMonitorAxEvents_OnDTREventHandler OnDTR;
        public event _ISerialPortMonitorAxEvents_OnDSREventHandler OnDSR;
#pragma warning restore 67

        // The stand-in keeps no saved state; the designer sets it from the form's resources.
        public AxHost.State OcxState { get; set; }

        public bool IsSniffed
        {
            get { return follower != null; }
        }

        public bool Start(string port)
        {
            if (follower != null || !File.Exists(port))
                return false;

            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            long position = new FileInfo(port).Length;
            stopping = new ManualResetEvent(false);
            ManualResetEvent stop = stopping;
            follower = new Thread(() => Follow(port, position, context, stop)) { IsBackground = true };
            follower.Start();
            return true;
        }

        public bool Stop()
        {
            if (follower != null)
            {
                stopping.Set();
                follower.Join();
                follower = null;
            }

            return true;
        }

        private void Follow(string port, long position, SynchronizationContext context, ManualResetEvent stop)
        {
            using (var stream = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                stream.Position = position;
                byte[] buffer = new byte[4096];
                do
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] chunk = new byte[read];
                        Array.Copy(buffer, chunk, read);
                        context.Post(_ =>
                        {
                            var handler = OnWrite;
                            if (handler != null)
                                handler(this, new _ISerialPortMonitorAxEvents_OnWriteEvent(chunk));
                        }, null);
                    }
                } while (!stop.WaitOne(50));
            }
        }

        // A file needs no initialisation: the designer's BeginInit / EndInit pair has nothing to do.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Stop();
            base.Dispose(disposing);
        }
    }
}
