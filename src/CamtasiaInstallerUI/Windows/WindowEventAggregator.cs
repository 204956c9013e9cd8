/*
 * Passes a request to close the main window on as an event; with no subscribers the request does
 * nothing.
 */
using System;

namespace CamtasiaInstallerUI.Windows
{
    public class WindowEventAggregator : IWindowEventAggregator
    {
        public event EventHandler CloseMainWindowRequested;

        public void RequestCloseMainWindow()
        {
            CloseMainWindowRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
