/*
 * Checks the release check that ApneaTrainerService starts from its constructor. The tests serve a
 * handcrafted RSS 2.0 feed over HTTP on the loopback address and point the RssLocation setting at
 * it. The tests expect the service to look at the newest-dated binary release and, when its path
 * names a version above the running program, to raise OnNewVersionAvaliable with that item's link.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ApneaStaticTrainer.Model;
using ApneaStaticTrainer.Properties;
using Xunit;

namespace ApneaStaticTrainer.Tests
{
    public class VersionCheckTests
    {
        public VersionCheckTests()
        {
            TestFolder.Reset();
        }

        private static string Item(string path, string publishDate)
        {
            // Each item uses the release path as its title, its description and the end of its
            // link, so the link raised can be matched exactly.
            return "<item><title>" + path + "</title><link>http://127.0.0.1/download" + path + "</link><description>" + path +
                   "</description><pubDate>" + publishDate + "</pubDate></item>";
        }

        /// <summary>
        /// Serves the feed on 127.0.0.1 and lets the service, whose constructor starts the check,
        /// have it only once the handler is attached. Returns what the service raised, or null.
        /// </summary>
        private static NewVersionAvaliableEventArgs CheckAgainst(params string[] items)
        {
            byte[] feed = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Releases</title>" +
                "<link>http://127.0.0.1/</link><description>Releases</description>" + string.Concat(items) + "</channel></rss>");
            // Binding port 0 lets the system pick a free port; the listener is stopped at once so
            // that HttpListener can take the same port.
            var portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var attached = new ManualResetEventSlim();
            Task served = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // The response is held back until the test has attached its handler; otherwise the
                // constructor's check could finish and raise the event with nobody listening.
                attached.Wait();
                context.Response.OutputStream.Write(feed, 0, feed.Length);
                context.Response.Close();
            });
            // The setting is changed after the server is up but before the service is built,
            // because the service's constructor starts the check.
            Settings.Default["RssLocation"] = "http://127.0.0.1:" + port + "/rss";
            try
            {
                var service = new ApneaTrainerService();
                NewVersionAvaliableEventArgs raised = null;
                var raisedEvent = new ManualResetEventSlim();
                service.OnNewVersionAvaliable += (sender, e) => { raised = e; raisedEvent.Set(); };
                attached.Set();

                Assert.True(served.Wait(TimeSpan.FromSeconds(10)));
                // The result of this wait is ignored: a timeout leaves raised null, which is what
                // the no-update case expects.
                raisedEvent.Wait(TimeSpan.FromSeconds(2));
                return raised;
            }
            finally
            {
                // Closing the listener in finally frees the port even when an assertion fails.
                listener.Close();
            }
        }

        [Fact]
        public void ANewerReleaseRaisesItsLink()
        {
            // v99.1 is taken to be above the running version, so the item's link is raised
            // unchanged.
            NewVersionAvaliableEventArgs raised = CheckAgainst(Item("/ApneaStaticTrainer/v99.1/ApneaStaticTrainer_bin.zip", "Mon, 07 Dec 2026 10:00:00 GMT"));

            Assert.NotNull(raised);
            Assert.Equal("http://127.0.0.1/download/ApneaStaticTrainer/v99.1/ApneaStaticTrainer_bin.zip", raised.DownloadUrl);
        }

        [Fact]
        public void OnlyTheLatestBinaryReleaseCounts()
        {
            // The latest binary is older than the running program; a newer version is only in an
            // earlier binary and in an entry that is not a binary.
            NewVersionAvaliableEventArgs raised = CheckAgainst(
                Item("/ApneaStaticTrainer/v99.0/ApneaStaticTrainer_bin.zip", "Wed, 01 Jan 2025 10:00:00 GMT"),
                Item("/ApneaStaticTrainer/v0.5/ApneaStaticTrainer_bin.zip", "Mon, 01 Jun 2026 10:00:00 GMT"),
                Item("/ApneaStaticTrainer/v99.2/ApneaStaticTrainer_src.zip", "Mon, 07 Dec 2026 10:00:00 GMT"));

            // The newest-dated binary is v0.5 from June 2026; v99.0 is dated earlier and v99.2 is
            // a _src.zip, so nothing is raised.
            Assert.Null(raised);
        }
    }
}
