/*
 * xUnit tests drive the real forms through ui.Run and store records with RDPEncrypt after
 * TestEnv.Reset. They reach private controls and handlers by name through TestEnv.Get and
 * TestEnv.Call. Loopback TcpListeners act as servers that accept or drop connections, and each
 * test closes the ConnForm with TestEnv.CloseConnForm.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlleTo.dal;
using AlleTo.model;
using AxMSTSCLib;
using Xunit;

namespace AlleTo.Tests
{
    public class ConnTests
    {
        static RDPClient Server(string ip, int port, bool iscollect = false)
        {
            // Every server gets the password "pw", and iscollect marks it as a favourite card.
            var rdpc = LoginTests.Server(ip, port, "pw");
            rdpc.iscollect = iscollect;
            return rdpc;
        }

        static void Save(params RDPClient[] servers)
        {
            // With resave false and ispass true, each record is appended with its password
            // encrypted.
            foreach (var rdpc in servers) new RDPEncrypt().SaveRDPMsg(rdpc.ip, rdpc, false, true);
        }

        /// <summary>
        /// The form is created and shown inside ui.Run, so its Load adds the card list tab.
        /// </summary>
        static ConnForm Open(Ui ui) => ui.Run(() => { var f = new ConnForm(); f.Show(); return f; });

        static TabControl Tabs(ConnForm cf) => TestEnv.Get<TabControl>(cf, "tc_desk");

        static RDPListDeskTopControllerTabPage Cards(ConnForm cf) => (RDPListDeskTopControllerTabPage)Tabs(cf).TabPages[0];

        /// <summary>Each row of cards as its addresses, the "+" card as "+".</summary>
        static string[][] Rows(Ui ui, ConnForm cf) => ui.Run(() => Cards(cf).Controls["flp_index"].Controls.Cast<Control>()
            .Select(row => row.Controls.Cast<Control>().Select(card => card.Controls["lb_ser_ip"]?.Text ?? card.Text).ToArray()).ToArray());

        /// <summary>
        /// Finds the single control with that name anywhere under the card page and calls the named
        /// handler with it as the sender.
        /// </summary>
        static void Click(Ui ui, ConnForm cf, string control, string handler) =>
            ui.Run(() => TestEnv.Call(Cards(cf), handler, Cards(cf).Controls.Find(control, true).Single(), EventArgs.Empty));

        [Fact]
        public void CardsShowFavouritesInARowAboveTheOthersAndThePlusCardLast()
        {
            TestEnv.Reset();
            Save(Server("10.0.0.1", 3389), Server("10.0.0.2", 3389, true), Server("10.0.0.3", 22));
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                Assert.Equal(new[] { new[] { "10.0.0.2" }, new[] { "10.0.0.1", "10.0.0.3", "+" } }, Rows(ui, cf));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
        }

        [Fact]
        public void TheFavouriteIconSavesTheFlagAndMovesTheCard()
        {
            TestEnv.Reset();
            Save(Server("10.0.0.1", 3389), Server("10.0.0.2", 3389));
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                var pb = ui.Run(() => Cards(cf).Controls.Find("pb_top_10.0.0.2", true).Single());
                // Clicking the top icon sets the flag and lifts the card into the favourites row.
                Click(ui, cf, "pb_top_10.0.0.2", "pb_coll_Click");
                // A hover that reaches the cleared card shows no tip and throws nothing.
                ui.Run(() => TestEnv.Call(Cards(cf), "pb_coll_MouseHover", pb, EventArgs.Empty));
                // The flag is checked in storage, not only on the cards.
                Assert.True(new GetRDPMsg().ReadRDPMsg().Single(r => r.ip == "10.0.0.2").iscollect);
                Assert.Equal(new[] { new[] { "10.0.0.2" }, new[] { "10.0.0.1", "+" } }, Rows(ui, cf));
                // The card's icon is now named pb_bottom_, and clicking it clears the flag, so the
                // favourites row disappears.
                Click(ui, cf, "pb_bottom_10.0.0.2", "pb_coll_Click");
                Assert.Equal(new[] { new[] { "10.0.0.1", "10.0.0.2", "+" } }, Rows(ui, cf));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
        }

        [Fact]
        public void DeleteRemovesTheRecordOnlyWhenConfirmed()
        {
            TestEnv.Reset();
            Save(Server("10.0.0.1", 3389), Server("10.0.0.2", 3389));
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                // Answered Cancel, the confirmation leaves both records in the store.
                ui.Answering(DialogResult.Cancel, () => Click(ui, cf, "ll_del_10.0.0.1", "ll_del_Click"));
                Assert.Equal(2, new GetRDPMsg().ReadRDPMsg().Count);
                ui.Answering(DialogResult.OK, () => Click(ui, cf, "ll_del_10.0.0.1", "ll_del_Click"));
                Assert.Equal("10.0.0.2", new GetRDPMsg().ReadRDPMsg().Single().ip);
                Assert.Equal(new[] { new[] { "10.0.0.2", "+" } }, Rows(ui, cf));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
        }

        [Fact]
        public void TheEditDialogShowsAndSavesNoteUserAndEncryptedPassword()
        {
            TestEnv.Reset();
            Save(Server("10.0.0.1", 3389), Server("10.0.0.2", 3389));
            using (var ui = new Ui())
            {
                ui.Run(() =>
                {
                    // The ip is set before Show because Load uses it to pick the record.
                    var edit = new ManageForm { ip = "10.0.0.2" };
                    edit.Show();
                    // The record was saved encrypted, yet the box shows "pw", so the read returns
                    // it decrypted.
                    Assert.Equal("pw", TestEnv.Get<TextBox>(edit, "txt_pass").Text);
                    TestEnv.Get<TextBox>(edit, "txt_ps").Text = "db";
                    TestEnv.Get<TextBox>(edit, "txt_user").Text = "ops";
                    TestEnv.Get<TextBox>(edit, "txt_pass").Text = "new";
                    TestEnv.Call(edit, "btn_save_Click", null, EventArgs.Empty);
                });
            }
            var saved = new GetRDPMsg().ReadRDPMsg();
            // Record order is kept, and only the edited record gains the note.
            Assert.Equal(new[] { "10.0.0.1:3389", "10.0.0.2:3389〔db〕" }, saved.Select(r => r.displayStr));
            Assert.Equal(new[] { "ops", "new" }, new[] { saved[1].user, saved[1].pass });
            // The raw file must not contain the new password as plain element text.
            Assert.DoesNotContain(">new<", File.ReadAllText(TestEnv.Store));
        }

        [Fact]
        public void ThePlusCardConnectsInThisWindowLeavingNoLoadingWindowNorAnUnsavedPassword()
        {
            TestEnv.Reset();
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Save(Server("10.0.0.1", 3389));
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                // The "+" card shows its dialog modally, so its click is posted, not waited for.
                ui.Run(() => cf.BeginInvoke((Action)(() => Click(ui, cf, "btn_new", "btn_new_Click"))));
                LoginForm dialog = null;
                // Polls until the modal login dialog is open.
                TestEnv.WaitFor(() => (dialog = ui.Run(() => Application.OpenForms.OfType<LoginForm>().FirstOrDefault())) != null);
                ui.Run(() =>
                {
                    TestEnv.Get<ComboBox>(dialog, "cbb_ip").Text = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
                    TestEnv.Get<TextBox>(dialog, "txt_pass").Text = "pw";
                    // The save box is unchecked and its click handler is run, so the password is
                    // not kept.
                    TestEnv.Get<CheckBox>(dialog, "cb_issave").Checked = false;
                    TestEnv.Call(dialog, "cb_issave_Click", null, EventArgs.Empty);
                    TestEnv.Call(dialog, "btn_conn_Click", null, EventArgs.Empty);
                });
                TestEnv.WaitFor(() => ui.Run(() => cf.IsConneted("127.0.0.1")));
                // Under a window manager a loading window merely Close()d beside the modal dialog stays open.
                Assert.Equal(new[] { "ConnForm" }, ui.Run(() => Application.OpenForms.Cast<Form>().Select(f => f.Name).ToArray()));
                var stored = new XmlOperate().ReadXmlElements(TestEnv.Store, "Servers").Concat(new XmlOperate().ReadXmlElements(TestEnv.Store, "Recent"));
                Assert.Equal(new[] { "", "" }, stored.Where(r => r.ip == "127.0.0.1").Select(r => r.pass));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
            server.Stop();
        }

        [Fact]
        public void AWindowsSessionTabOpensAndClosesWithTheServer()
        {
            TestEnv.Reset();
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var rdpc = Server("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            rdpc.width = 800;
            rdpc.sharDisk = true;
            Save(rdpc);
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                // Called outside ui.Run, so StartConn takes its Invoke path.
                cf.StartConn(rdpc);
                Assert.True(ui.Run(() => cf.IsConneted("127.0.0.1") && Tabs(cf).SelectedTab.Name == "127.0.0.1"));
                var rdp = ui.Run(() => (AxMsRdpClient9NotSafeForScripting)Tabs(cf).SelectedTab.Controls[0]);
                // The control carries the saved port, the plain password, the width and drive
                // sharing.
                Assert.Equal(new object[] { rdpc.port, "pw", 800, true },
                    new object[] { rdp.AdvancedSettings9.RDPPort, rdp.AdvancedSettings9.ClearTextPassword, rdp.DesktopWidth, rdp.AdvancedSettings9.RedirectDrives });
                // Accepting and immediately closing the connection ends the session, and
                // OnDisconnected removes the tab.
                server.AcceptTcpClient().Close();
                TestEnv.WaitFor(() => ui.Run(() => !cf.IsConneted("127.0.0.1")));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
            server.Stop();
        }

        [Fact]
        public void ACardReconnectsSizedToTheTabsAndUpdatesRecent()
        {
            TestEnv.Reset();
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Save(Server("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port));
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                // ConnServer is called directly from the test thread.
                Cards(cf).ConnServer("127.0.0.1");
                Assert.True(ui.Run(() => cf.IsConneted("127.0.0.1")));
                var rdp = ui.Run(() => (AxMsRdpClient9NotSafeForScripting)Tabs(cf).SelectedTab.Controls[0]);
                // The desktop width is expected to equal the tab control's width plus 2.
                Assert.Equal(ui.Run(() => Tabs(cf).Width + 2), rdp.DesktopWidth);
                // Connecting from a card records exactly one Recent entry.
                Assert.Equal("127.0.0.1", new XmlOperate().ReadXmlElements(TestEnv.Store, "Recent").Single().ip);
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
            server.Stop();
        }

        [Fact]
        public void AFailedLinuxLoginIsShownLoggedAndClosesItsTab()
        {
            TestEnv.Reset();
            var rdpc = Server("127.0.0.1", TestEnv.FreePort());
            rdpc.sysType = "linux";
            Save(rdpc);
            using (var ui = new Ui())
            {
                var cf = Open(ui);
                // The SSH connect to this port is expected to fail, and the warning box that
                // StartConn shows is answered OK.
                ui.Answering(DialogResult.OK, () => cf.StartConn(rdpc));
                Assert.False(ui.Run(() => cf.IsConneted("127.0.0.1")));
                // The error log holds the prefix that StartConn adds before the exception text.
                Assert.Contains("远程连接=>", File.ReadAllText(TestEnv.ErrorLog));
                ui.Run(() => TestEnv.CloseConnForm(cf));
            }
        }
    }
}
