/*
 * Tests the two fax drivers against their native board libraries. Each test calls Open to start
 * one driver, which stores the driver and a matching Board in fields that the test and Dispose
 * share. Send and receive events go into blocking queues, so a test can wait on them from its own
 * thread. Incoming calls are raised from the board side through OfferCall, and FailNext makes a
 * board fail a call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using WelsaRix.Common;
using WelsaRix.FaxServer.Drivers;
using Xunit;

namespace FaxServer.Tests
{
    /// <summary>
    /// The drivers against the stand-in boards (stubs/FaxBoards). One class, so the tests that
    /// share a board never run at the same time.
    /// </summary>
    public class DriverTests : IDisposable
    {
        /// <summary>The test bench of one stand-in board library.</summary>
        class Board
        {
            /// <summary>
            /// Offers an incoming call on a channel with route, caller id and TIFF path, and
            /// returns the board's verdict: 1 when the handler accepted it with a local id, 0 for
            /// the default validation, -1 when rejected.
            /// </summary>
            public Func<int, string, string, string, int> OfferCall;
            /// <summary>
            /// Makes the next call on the given channel end with the given result code instead of
            /// succeeding.
            /// </summary>
            public Action<int, int> FailNext;
            /// <summary>
            /// Reads the local id that the board last used for an accepted call.
            /// </summary>
            public Func<string> LastLocalId;
        }

        /// <summary>
        /// P/Invoke entry points of the board library behind EiconDriver; Board_LastLocalId returns
        /// a native pointer that Open turns into a string with PtrToStringAnsi.
        /// </summary>
        static class EiconBoard
        {
            [DllImport("FaxDriver.Eicon.dll")] public static extern int Board_OfferCall(int c, string route, string callerId, string tiff);
            [DllImport("FaxDriver.Eicon.dll")] public static extern void Board_FailNext(int c, int result);
            [DllImport("FaxDriver.Eicon.dll")] public static extern IntPtr Board_LastLocalId();
        }

        /// <summary>
        /// Same entry points, bound to the library behind BrooktroutDriver.
        /// </summary>
        static class BrooktroutBoard
        {
            [DllImport("FaxDriver.Brooktrout.dll")] public static extern int Board_OfferCall(int c, string route, string callerId, string tiff);
            [DllImport("FaxDriver.Brooktrout.dll")] public static extern void Board_FailNext(int c, int result);
            [DllImport("FaxDriver.Brooktrout.dll")] public static extern IntPtr Board_LastLocalId();
        }

        static readonly string Dir = TestFiles.Dir();
        /// <summary>
        /// The shared three-page TIFF that every job sends and every offered call delivers; the
        /// page counts of 3 asserted below come from it.
        /// </summary>
        static readonly string Fax = TestFiles.Fax(Path.Combine(Dir, "send.tif"), 3, 1728, 100, 204, 196);

        static DriverTests()
        {
            // Mono keeps HKEY_LOCAL_MACHINE in files; this one is private to the tests
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Dir, "registry"));
        }

        readonly BlockingCollection<FaxSendEventArgs> sent = new BlockingCollection<FaxSendEventArgs>();
        readonly BlockingCollection<FaxReceiveEventArgs> received = new BlockingCollection<FaxReceiveEventArgs>();
        IFaxDriver driver;
        Board board;

        /// <summary>
        /// Any kind other than "Eicon" opens the Brooktrout driver, so Open("Brooktrout") is the
        /// only other value used.
        /// </summary>
        IFaxDriver Open(string kind)
        {
            if (kind == "Eicon")
            {
                driver = new EiconDriver();
                board = new Board { OfferCall = EiconBoard.Board_OfferCall, FailNext = EiconBoard.Board_FailNext, LastLocalId = () => Marshal.PtrToStringAnsi(EiconBoard.Board_LastLocalId()) };
            }
            else
            {
                // The configuration path must be in the registry before Start;
                // BrooktroutStartNeedsItsConfigurationPath shows that Start returns 0 without it.
                using (var key = Registry.LocalMachine.CreateSubKey("WelsaRix"))
                    key.SetValue("btcall", Path.Combine(Dir, "btcall.cfg"));
                driver = new BrooktroutDriver();
                board = new Board { OfferCall = BrooktroutBoard.Board_OfferCall, FailNext = BrooktroutBoard.Board_FailNext, LastLocalId = () => Marshal.PtrToStringAnsi(BrooktroutBoard.Board_LastLocalId()) };
            }
            // Events may come from driver threads, so they are queued and taken with a timeout
            // rather than checked directly.
            driver.SendEvent += e => sent.Add(e);
            driver.ReceiveEvent += e => received.Add(e);
            // Start returns nonzero on success.
            Assert.NotEqual(0, driver.Start());
            return driver;
        }

        /// <summary>
        /// Stops a driver that a test left running; DriverRunsTheBoard stops its own and sets the
        /// field to null so it is not stopped twice.
        /// </summary>
        public void Dispose()
        {
            if (driver != null)
                driver.Stop();
        }

        FaxSendEventArgs NextSent()
        {
            FaxSendEventArgs e;
            // Waits up to 5 seconds, so a missing event fails the test instead of hanging it.
            Assert.True(sent.TryTake(out e, 5000), "no send event");
            return e;
        }

        /// <summary>
        /// With no file given, the job sends the shared Fax.
        /// </summary>
        static FaxJob Job(string tag, string file = null)
        {
            return new FaxJob { DialNumber = "5551234", FaxFile = file ?? Fax, Tag = tag };
        }

        [Theory]
        [InlineData("Eicon")]
        [InlineData("Brooktrout")]
        public void DriverRunsTheBoard(string kind)
        {
            var d = Open(kind);
            // Four channels in two modules, so each module has two channels and channel 3 lies in
            // module 1.
            Assert.Equal(4, d.Channels);
            Assert.Equal(2, d.Modules);
            Assert.Equal("faxboard", d.ServiceDependencies);
            var channel = new ChannelInfo();
            Assert.Equal(1, d.GetChannelInfo(3, ref channel));
            Assert.Equal(1, channel.Module);
            var module = new ModuleInfo();
            Assert.Equal(1, d.GetModuleInfo(1, ref module));
            Assert.Equal(2, module.Channels);
            var states = new List<int>();
            StatusCallback status = (c, s) => states.Add(s);
            // Enabling channel 0 also hands it the status callback, which records each channel
            // state in order.
            Assert.Equal(1, d.SetChannelInfo(0, new ChannelInfo { Enabled = 1 }, status));

            // send and wait: the job is done when SendFax returns
            var job = Job("wait");
            Assert.Equal(FaxResult.Success, d.SendFax(0, ref job, true));
            var done = NextSent();
            Assert.Equal(3, done.PagesDelivered);
            Assert.Equal("wait", done.Tag);
            Assert.Equal(new[] { 1, 0 }, states); // sending, then idle again

            // send without waiting, and cancel another one
            job = Job("async");
            // Without waiting, SendFax returns Pending at once and the result comes later as a
            // send event.
            Assert.Equal(FaxResult.Pending, d.SendFax(1, ref job, false));
            var cancelled = Job("cancel");
            Assert.Equal(FaxResult.Pending, d.SendFax(2, ref cancelled, false));
            // Both asynchronous sends are still running, which is why CancelFax on channel 2 can
            // still catch its job.
            Assert.Equal(2, d.ActiveChannels);
            Assert.Equal(1, d.CancelFax(2));
            var results = new Dictionary<string, FaxSendEventArgs>();
            // The two events can arrive in either order, so they are keyed by their tag.
            for (int i = 0; i < 2; i++) { var e = NextSent(); results[e.Tag] = e; }
            Assert.Equal(FaxResult.Success, results["async"].FaxResult);
            Assert.Equal(3, results["async"].PagesDelivered);
            Assert.Equal(FaxResult.Cancelled, results["cancel"].FaxResult);

            // an incoming call, validated with a local id, then received
            d.ValidateEvent += e => { e.Action = ValidateRouteAction.Accept; e.LocalId = "FAX-" + e.Route; };
            // The handler set a local id, so the board reports 1 and keeps "FAX-" plus the route,
            // here "FAX-200".
            Assert.Equal(1, board.OfferCall(0, "200", "5559876", Fax));
            Assert.Equal("FAX-200", board.LastLocalId());
            FaxReceiveEventArgs rx;
            Assert.True(received.TryTake(out rx, 5000));
            Assert.Equal(3, rx.PagesReceived);
            // The received event names the file that was offered, not a copy.
            Assert.Equal(Fax, rx.ReceiveFile);
            Assert.Equal("5559876", rx.CallingNumber);

            Assert.NotEqual(0, d.Stop());
            // Already stopped, so Dispose must not stop it again.
            driver = null;
            // Keeps the status delegate reachable until after Stop, since the driver got it in
            // SetChannelInfo and may call it until then.
            GC.KeepAlive(status);
        }

        [Fact]
        public void ValidateRouteRules()
        {
            // All four calls are offered on channel 0 and share the one received queue that is
            // counted at the end.
            Open("Eicon");
            // no handler: the board's default validation
            Assert.Equal(0, board.OfferCall(0, "1", "2", Fax));
            ValidateRouteAction action = ValidateRouteAction.Reject;
            bool fail = false;
            driver.ValidateEvent += e => { if (fail) throw new InvalidOperationException(); e.Action = action; };
            // A handler that sets Reject makes the board return -1, and no receive event follows.
            Assert.Equal(-1, board.OfferCall(0, "1", "2", Fax));
            // Accept without a local id, and a handler that throws, both fall back to the default
            action = ValidateRouteAction.Accept;
            Assert.Equal(0, board.OfferCall(0, "1", "2", Fax));
            fail = true;
            Assert.Equal(0, board.OfferCall(0, "1", "2", Fax));
            // all but the rejected call were received
            Assert.Equal(3, received.Count);
        }

        [Fact]
        public void FailedSendsCarryTheBoardResult()
        {
            Open("Eicon");
            // Only the next send on channel 0 fails; the second send below runs normally on the
            // same channel.
            board.FailNext(0, (int)FaxResult.Busy);
            var job = Job("busy");
            Assert.Equal(FaxResult.Busy, driver.SendFax(0, ref job, true));
            Assert.Equal(FaxResult.Busy, NextSent().FaxResult);

            // A text file in place of a TIFF: the send fails and delivers no pages.
            File.WriteAllText(Path.Combine(Dir, "note.txt"), "not a fax");
            job = Job("bad", Path.Combine(Dir, "note.txt"));
            Assert.Equal(FaxResult.Failed, driver.SendFax(0, ref job, true));
            var e = NextSent();
            Assert.Equal(FaxResult.Failed, e.FaxResult);
            Assert.Equal(0, e.PagesDelivered);
        }

        [Fact]
        public void BrooktroutStartNeedsItsConfigurationPath()
        {
            using (var key = Registry.LocalMachine.CreateSubKey("WelsaRix"))
                key.DeleteValue("btcall", false);
            // DeleteValue with false does not throw when the value is already absent, so this test
            // passes in any order relative to the others.
            Assert.Equal(0, new BrooktroutDriver().Start());
        }
    }
}
