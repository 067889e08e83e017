/*
 * Tests three shared pieces. The event log must write a formatted warning both to its trace file
 * and to its in-memory list, and keep trimming that list after a second Initialize. The MEF
 * service must resolve a contract only when exactly one export matches. The thread-safe collection
 * must take adds and removes from two threads at once. The three interfaces and their export
 * classes give the MEF tests one contract with one export, one with two exports and one with none.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using GaltaLix.Logging;
using GaltaLix.Mef;
using GaltaLix.Threading;
using Xunit;

namespace WelvaRel.Tests
{
    public interface ISingleExport { }
    public interface IDoubleExport { }
    public interface IMissingExport { }

    [Export(typeof(ISingleExport))]
    public class SingleExport : ISingleExport { }

    [Export(typeof(IDoubleExport))]
    public class FirstDoubleExport : IDoubleExport { }

    [Export(typeof(IDoubleExport))]
    public class SecondDoubleExport : IDoubleExport { }

    public class FoundationTests
    {
        [Fact]
        public void WarningReachesLogFileAndMemoryLog()
        {
            // A fresh folder for each run, so the trace file read below holds only this run's
            // lines.
            var dir = Path.Combine(Path.GetTempPath(), "welvarel-log-" + Guid.NewGuid());
            EventLog.Initialize(dir, true);
            EventLog.LogWarn("disk {0} is full", "C");
            // Flush pushes buffered output to the trace file before it is read; the memory log is
            // polled below instead of being assumed filled.
            NLog.LogManager.Flush();

            ProjectFolderTests.WaitFor(() => EventLog.MemoryLog.ToArray().Any(i => i.Message == "disk C is full"));

            Assert.Contains(EventLog.MemoryLog.ToArray(), i => i.Message == "disk C is full" && i.Severity == NLog.LogLevel.Warn);
            Assert.Contains("disk C is full", File.ReadAllText(Path.Combine(dir, "TraceLog.txt")));

            // A second Initialize closes the first configuration; the memory log is still trimmed
            // to its 5000 items afterwards.
            EventLog.Initialize(dir, true);
            // 5100 entries exceed the 5000 cap by 100, so the bounded wait passes only once
            // trimming has run.
            for (var i = 0; i < 5100; i++)
                EventLog.LogDebug("entry {0}", i);
            NLog.LogManager.Flush();
            Assert.True(ProjectFolderTests.WaitFor(() => EventLog.MemoryLog.Count <= 5000));
        }

        [Fact]
        public void MefServiceResolvesExactlyOneExport()
        {
            var catalog = new TypeCatalog(typeof(SingleExport), typeof(FirstDoubleExport), typeof(SecondDoubleExport));
            var service = new RenvarelMefService(catalog);
            // The catalog is already in the service, so loading it again must not double the
            // exports, or ISingleExport would report two items and fail.
            service.Load(catalog);

            Assert.IsType<SingleExport>(service.Resolve<ISingleExport>());
            // The exception message carries the match count: two classes export IDoubleExport and
            // none exports IMissingExport.
            Assert.Contains("2 Items Found", Assert.ThrowsAny<Exception>(() => service.Resolve<IDoubleExport>()).Message);
            Assert.Contains("0 Items Found", Assert.ThrowsAny<Exception>(() => service.Resolve<IMissingExport>()).Message);
        }

        [Fact]
        public void MefServiceAddsAnAssemblyOnce()
        {
            var service = new RenvarelMefService(new AssemblyCatalog(typeof(FoundationTests).Assembly));
            // The same assembly, wrapped in an aggregate, is loaded a second time; a successful
            // resolve of ISingleExport shows it was added only once.
            service.Load(new AggregateCatalog(new AssemblyCatalog(typeof(FoundationTests).Assembly)));

            Assert.IsType<SingleExport>(service.Resolve<ISingleExport>());
        }

        [Fact]
        public void CollectionTakesChangesFromTwoThreads()
        {
            var collection = new ThreadSafeObservableCollection<int>();
            var threads = Enumerable.Range(0, 2).Select(t => new Thread(() =>
            {
                // Each thread adds 0 to 999 and then removes 0 to 499, each remove taking a copy
                // its own thread added. The 2000 adds less 1000 removes leave two copies of 500 to
                // 999: 1000 items, minimum 500.
                for (var i = 0; i < 1000; i++) collection.ThreadSafeAdd(i);
                for (var i = 0; i < 500; i++) collection.ThreadSafeRemove(i);
            })).ToList();
            threads.ForEach(t => t.Start());
            // A 10-second bound on each Join, so a deadlock fails the test instead of hanging it.
            Assert.All(threads, t => Assert.True(t.Join(10000)));

            Assert.Equal(1000, collection.Count);
            Assert.Equal(500, collection.Min());
        }
    }
}
