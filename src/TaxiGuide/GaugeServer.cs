/*
 * Accepts one gauge connection at a time on a loopback listener and feeds each received line into
 * the owner's _KeyEvents queue. Lines that RemoteKeyCode rejects with a FormatException are
 * dropped. The listener object also serves as the lock guarding client, writer and stopped, which
 * the listening thread, Send and StopAndClose all share. StopAndClose makes the blocked accept or
 * read throw, which ends the loop and closes the form.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace BellaRia.TaxiGuide
{
    /// <summary>
    /// Local TCP server for the in-cockpit taxi gauge, on 127.0.0.1 at the profile's gauge port.
    /// Each line the gauge sends ("tag:actionCode:availableIndex") is queued as a RemoteKeyCode
    /// for the dialog's timers; Send writes the dialog's answers back, one per line.
    /// StartListening blocks the dialog's gauge thread until StopAndClose.
    /// </summary>
    public partial class GaugeServer : Form
    {
        private readonly InputDialog owner;
        private readonly TcpListener listener;
        private TcpClient client;
        private StreamWriter writer;
        private bool stopped;

        public GaugeServer(int port, InputDialog owner)
        {
            InitializeComponent();
            this.owner = owner;
            listener   = new TcpListener(IPAddress.Loopback, port);
        }

        public void StartListening()
        {
            // A background thread does not keep the process alive once the dialog ends.
            Thread.CurrentThread.IsBackground = true;
            try
            {
                lock (listener)
                {
                    // This is set when StopAndClose ran first. The listener is then never started,
                    // and the method returns without reaching Close.
                    if (stopped) return;
                    listener.Start();
                }
                while (!stopped)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    lock (listener)
                    {
                        client = c;
                        // The writer is created under the lock, so Send sees either no writer or a
                        // finished one. AutoFlush sends each answer out at once.
                        writer = new StreamWriter(c.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
                    }
                    StreamReader reader = new StreamReader(c.GetStream(), Encoding.ASCII);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        try { owner._KeyEvents.Enqueue(new RemoteKeyCode(line)); }
                        catch (FormatException) { }
                    }
                    // Clearing writer makes Send drop answers until the next gauge connects.
                    lock (listener) { writer = null; c.Close(); }
                }
            }
            catch (SocketException) { }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            // Reached when the loop ends, or when StopAndClose makes the blocked accept or read
            // throw.
            Close();
        }

        public void Send(string response)
        {
            lock (listener)
            {
                try { if (writer != null) writer.WriteLine(response); }
                catch (IOException) { }
            }
        }

        public void StopAndClose()
        {
            lock (listener)
            {
                stopped = true;
                listener.Stop();
                if (client != null) client.Close();
            }
        }
    }
}
