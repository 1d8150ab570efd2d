/*
 * Tests the library's static Log: its flag level filters each call before the logger is used, and
 * the game's own Log.Setup routes library lines to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Operations.CustomOperations;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Obravel.ClientServerAPI.Utils;
using Xunit;

namespace Game.Tests.Library
{
    using Log = Obravel.ClientServerAPI.Utils.Log;

    public class LogTests
    {
        [Fact]
        public void EachLevelIsWrittenOnlyWhileLevelHoldsItAndNeedsTheCallersLogger()
        {
            MemoryLog log = MemoryLog.Install();
            // Flags combine; Debug and Info are now filtered out.
            Log.Level = LogLevel.Warn | LogLevel.Error;

            Log.d("debug {0}", 1);
            Log.i("info");
            Log.w("warn {0}", 2);
            // A lone string is not used as a format, so its braces survive.
            Log.e("{kept} as written");
            Log.e(new Exception("thrown"));

            Assert.Equal(new[] { "W warn 2", "E {kept} as written", "E System.Exception: thrown" }, log.Lines);
            Log.Logger = null;
            // Info is filtered before the missing logger is checked, so this is dropped quietly,
            // while the Warn below throws.
            Log.i("dropped");
            Assert.Equal("Log: Logger not set", Assert.Throws<Exception>(() => Log.w("lost")).Message);
            // Level and logger are static, so the logger is put back for later tests.
            Log.Logger = log;
        }

        [Fact]
        public void TheGamesLogSetUpTakesInTheLibrarysLinesAtItsOwnLevels()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                global::Log.Setup(true);
                new Operations().BuyItemOp.OnOperationResponse(new CustomOperationResponse(218, 5, new Dictionary<byte, object>()));
                Log.d("dropped");
                global::Log.Setup(false);
                Log.i("dropped");
            }
            finally
            {
                // Restored in finally so a failing step cannot leave the console captured.
                Console.SetOut(console);
            }

            Assert.Contains("Error: OnOperationResponse code: 218 errorCode: 5", output.ToString());
            Assert.DoesNotContain("dropped", output.ToString());
        }
    }
}
