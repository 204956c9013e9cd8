/*
 * Pairs a close-main-window request method with an event that subscribers can observe.
 */
using System;

namespace CamtasiaInstallerUI.Windows
{
    public interface IWindowEventAggregator
    {
        event EventHandler CloseMainWindowRequested;

        void RequestCloseMainWindow();
    }
}
