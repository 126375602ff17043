using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RowLogging;
using Xunit;

namespace DraroRio.Tests
{
    public class RowLoggingTests
    {
        private static string NewFolder()
        {
            return TestFolders.New("draro-log");
        }

        private static ILogFileHandler NewHandler(string folder, List<string> messages)
        {
            var args = new LogFileHandlerArgs(new KeyValuePair<int, string>(1, "v1.2.3"), folder, "Comms", "PC1", "bob", 2);
            ILogFileHandler log = LogFileFactory.GetInstance(args);
            log.DisplayMessageEvent += e => { lock (messages) messages.Add(e.Message); };
            return log;
        }

        [Fact]
        public void CompleteLog_WritesOneHourlyFileWithTheVersionHeaderOnce()
        {
            string folder = NewFolder();
            var messages = new List<string>();
            ILogFileHandler log = NewHandler(folder, messages);

            log.Record("first");
            log.CompleteLog();
            log.Record("second", true);
            log.CompleteLog();

            string file = Assert.Single(Directory.GetFiles(folder));
            Assert.StartsWith("(2)_PC1_bob_Comms_", Path.GetFileName(file));
            string text = File.ReadAllText(file);
            Assert.Equal(1, text.Split(new[] { "Application Version" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("v1.2.3", text);
            Assert.True(text.IndexOf("first") < text.IndexOf("second"));
            Assert.Empty(messages);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Record_SavesInTheBackgroundOnceMoreThanNineLinesAreHeld()
        {
            string folder = NewFolder();
            var log = (LogFileHandler)NewHandler(folder, new List<string>());

            for (int i = 0; i < 9; i++) log.Record("line" + i);
            Assert.False(log.bgndCommsSave.IsBusy || Directory.Exists(folder));

            log.Record("line9");
            Assert.True(log.bgndCommsSave.IsBusy || Directory.Exists(folder));
            for (int i = 0; i < 200 && log.bgndCommsSave.IsBusy; i++) Thread.Sleep(25);
            string text = File.ReadAllText(Assert.Single(Directory.GetFiles(folder)));
            Assert.Contains("line0", text);
            Assert.Contains("line9", text);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void NothingToWriteOrNoFolder_IsReportedThroughTheEvent()
        {
            var messages = new List<string>();
            ILogFileHandler log = NewHandler(string.Empty, messages);

            log.CompleteLog();
            log.Record("text");
            log.CompleteLog();

            Assert.Equal(new[] { "Log Comms: Filename cannot be zero length", "Log Comms:Folder name not selected." }, messages);
        }
    }
}
