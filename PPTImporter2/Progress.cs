using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PPTImporter2
{
    /// <summary>
    /// The window shown while a file is converted: the file name and a running progress bar.
    /// </summary>
    public partial class Progress : Form
    {
        /// <summary>
        /// Raised when the user closes the window before the conversion ends.
        /// </summary>
        public event OnExit OnExit;

        /// <summary>
        /// Guards the closing state between the worker and the UI thread.
        /// </summary>
        private readonly object closeLock = new object();

        /// <summary>
        /// Set when the worker asks the window to close, at the end of the conversion.
        /// </summary>
        private bool closedByWorker = false;

        /// <summary>
        /// Set when the window has closed.
        /// </summary>
        private bool closed = false;

        /// <summary>
        /// The native handle of the window's icon, made from the icon bitmap: destroyed with the window.
        /// </summary>
        private readonly IntPtr iconHandle;

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Creates the window for an input file.
        /// </summary>
        /// <param name="input">The input file path.</param>
        public Progress(string input)
        {
            InitializeComponent();
            using (Bitmap bitmap = Properties.Resources.notebookicon)
            {
                // GetHicon makes an unmanaged handle that outlives the bitmap. Icon.FromHandle
                // does not own it, so it is released in OnHandleDestroyed.
                iconHandle = bitmap.GetHicon();
            }
            Icon = Icon.FromHandle(iconHandle);
            fileLabel.Text = Path.GetFileName(input);
            // the worker may finish before the window is shown: it needs the handle to invoke onto this thread
            CreateHandle();
        }

        /// <summary>
        /// Closes the window from the worker thread, unless the user has closed it already.
        /// </summary>
        public void InvokeClose()
        {
            // The lock makes the check of closed and the setting of closedByWorker atomic against
            // the closing handlers on the UI thread.
            lock (closeLock)
            {
                if (closed)
                {
                    return;
                }
                closedByWorker = true;
                // BeginInvoke does not wait, so the worker is never blocked on the UI thread.
                BeginInvoke((MethodInvoker)Close);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool byUser;
            lock (closeLock)
            {
                // Close called from code also reports UserClosing, so closedByWorker is what tells
                // a worker close apart from a user close.
                byUser = e.CloseReason == CloseReason.UserClosing && !closedByWorker;
            }
            if (byUser)
            {
                OnExit?.Invoke();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            lock (closeLock)
            {
                closed = true;
            }
            base.OnFormClosed(e);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // the handle is a user32 icon on Windows only
            if (!RecreatingHandle && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                DestroyIcon(iconHandle);
            }
        }
    }
}
