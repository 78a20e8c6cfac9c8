// Stand-in for Melmedex's utilities library, outside code not to be had here: starts programs on the Albion path.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Melmedex.Utilities
{
    /// <summary>
    /// Starts a program from the Albion path, the folder of the running host program.
    /// </summary>
    public class RunAppOnPath
    {
        public Process RunOnAlbionPath(string iExec, IEnumerable<string> iArgs)
        {
            return Process.Start(Path.Combine(AppContext.BaseDirectory, iExec), iArgs);
        }

        public Process RunOnAlbionPath(string iExec, string iArgs)
        {
            return Process.Start(Path.Combine(AppContext.BaseDirectory, iExec), iArgs);
        }
    }
}
