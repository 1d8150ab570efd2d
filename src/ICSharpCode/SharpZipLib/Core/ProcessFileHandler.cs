using System;

namespace ICSharpCode.SharpZipLib.Core {
    // Delegate invoked prior to processing a file.

    /// <summary>
    /// Delegate invoked before starting to process a file.
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void ProcessFileHandler(object sender, ScanEventArgs e);
}
