/*
 * Checks the data rules behind the login form without any UI: address parsing with default ports,
 * password encryption, how saving treats an address already stored, the length of the recent list
 * and the TCP reachability test. Tests that touch the store call TestEnv.Reset first, while the
 * encryption and reachability tests use no stored state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AlleTo.dal;
using AlleTo.model;
using Xunit;

namespace AlleTo.Tests
{
    public class RuleTests
    {
        [Fact]
        public void AddressesAndPortsAreParsedWithTheDefaultPorts()
        {
            TestEnv.Reset();
            // setRDPClient returns null for an address it rejects, so each bad input below is
            // checked by a null result.
            Func<string, string, RDPClient> set = (ip, sysType) => new SetRDPMsg().setRDPClient(ip, "u", "p", false, "", sysType, "");
            // Without a port, Windows gets 3389 and Linux 22.
            Assert.Equal(3389, set("10.0.0.1", "windows").port);
            Assert.Equal(22, set("10.0.0.1", "linux").port);
            var picked = set(LoginTests.Server("10.0.0.1", 2200, "p", ps: "note").displayStr.Split('〔')[0], "linux");
            Assert.Equal("10.0.0.1", picked.ip);
            Assert.Equal(2200, picked.port);
            // Port 0, a port above 65535, a non-numeric port and host names are all rejected.
            foreach (var bad in new[] { "10.0.0.1:0", "10.0.0.1:70000", "10.0.0.1:x", "server:22", "server" })
            {
                Assert.Null(set(bad, "windows"));
            }
        }

        [Fact]
        public void PasswordsAreEncryptedBothWaysAndAnEmptyOneStaysEmpty()
        {
            var rdpe = new RDPEncrypt();
            string secret = rdpe.DESCEncryp("密码pw", RDPEncrypt.desKey);
            Assert.NotEqual("密码pw", secret);
            Assert.Equal("密码pw", rdpe.DESCDecryp(secret, RDPEncrypt.desKey));
            // An empty string maps to an empty string both ways instead of to ciphertext.
            Assert.Equal("", rdpe.DESCEncryp("", RDPEncrypt.desKey));
            Assert.Equal("", rdpe.DESCDecryp("", RDPEncrypt.desKey));
        }

        [Fact]
        public void SavingKeepsOneRecordAnAddressAndReplacesItOnlyOnResave()
        {
            TestEnv.Reset();
            Assert.Null(new GetRDPMsg().ReadRDPMsg());
            var rdpe = new RDPEncrypt();
            var first = LoginTests.Server("10.0.0.1", 3389, "one", "linux");
            // Saving leaves the passed object's pass in clear text while the file holds no plain
            // copy.
            rdpe.SaveRDPMsg(first.ip, first, false, true);
            Assert.Equal("one", first.pass);
            Assert.DoesNotContain(">one<", File.ReadAllText(TestEnv.Store));
            // With the flags false, true an address already stored is left as it was, so the first
            // port, password and type survive.
            rdpe.SaveRDPMsg("10.0.0.1", LoginTests.Server("10.0.0.1", 3390, "two"), false, true);
            var kept = new GetRDPMsg().ReadRDPMsg().Single();
            Assert.Equal(new object[] { 3389, "one", "linux" }, new object[] { kept.port, kept.pass, kept.sysType });
            // With true, false the record is replaced: the new port and Windows type are kept, and
            // the password is stored empty.
            rdpe.SaveRDPMsg("10.0.0.1", LoginTests.Server("10.0.0.1", 3390, "two"), true, false);
            var replaced = new GetRDPMsg().ReadRDPMsg().Single();
            Assert.Equal(new object[] { 3390, "", "windows" }, new object[] { replaced.port, replaced.pass, replaced.sysType });
        }

        [Fact]
        public void RecentKeepsOnlyTheNewestTen()
        {
            TestEnv.Reset();
            for (int i = 1; i <= 12; i++)
            {
                new RDPEncrypt().SaveRecent(LoginTests.Server("10.0.0." + i, 3389, "p"));
            }
            var recent = new XmlOperate().ReadXmlElements(TestEnv.Store, "Recent");
            Assert.Equal(Enumerable.Range(3, 10).Select(i => "10.0.0." + i), recent.Select(r => r.ip));
        }

        [Fact]
        public void TheReachabilityTestNeedsAListeningPort()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            Assert.True(new TestNet().TestServer("127.0.0.1", port));
            server.Stop();
            // After Stop the same port refuses connections, so TestServer returns false.
            Assert.False(new TestNet().TestServer("127.0.0.1", port));
        }
    }
}
