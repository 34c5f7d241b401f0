/*
 * Drives the login form on its own UI thread through the Ui helper and checks what it does with
 * servers. Connecting saves the server and opens a session, and saved servers fill the address
 * list and the login fields. Changing the system type swaps the login defaults, disk sharing asks
 * for confirmation, and the screen scale choice is remembered. Each test first calls TestEnv.Reset
 * so the store starts empty, reads controls and private fields by name through TestEnv.Get, and
 * calls handlers through TestEnv.Call. Form work must run inside ui.Run, and each test closes the
 * forms it opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlleTo.dal;
using AlleTo.model;
using Xunit;

namespace AlleTo.Tests
{
    public class LoginTests
    {
        public static RDPClient Server(string ip, int port, string pass, string sysType = "windows", string user = "administrator", string ps = "") =>
            new RDPClient { ip = ip, port = port, user = user, pass = pass, sysType = sysType, ps = ps };

        /// <summary>
        /// Creates and shows the form on the Ui thread and returns it, so later ui.Run calls can
        /// reach its controls.
        /// </summary>
        internal static LoginForm Open(Ui ui) => ui.Run(() => { var f = new LoginForm(); f.Show(); return f; });

        static T Get<T>(LoginForm form, string field) => TestEnv.Get<T>(form, field);

        [Fact]
        public void ConnectSavesTheServerAndOpensItsSessionInTheConnectionWindow()
        {
            TestEnv.Reset();
            // Port 0 lets the system pick a free port, which gives the connection a listening
            // address on this machine.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            using (var ui = new Ui())
            {
                var form = Open(ui);
                ui.Run(() =>
                {
                    // The address is typed as ip:port, and that port is what the saved record must
                    // hold below.
                    Get<ComboBox>(form, "cbb_ip").Text = "127.0.0.1:" + port;
                    Get<TextBox>(form, "txt_pass").Text = "pw";
                    TestEnv.Call(form, "btn_conn_Click", null, EventArgs.Empty);
                });
                // The session opens asynchronously, so the test polls until the open ConnForm
                // reports the address connected; by then the login form is hidden, not closed.
                TestEnv.WaitFor(() => ui.Run(() => Application.OpenForms["ConnForm"] is ConnForm cf && cf.IsConneted("127.0.0.1")));
                Assert.False(ui.Run(() => form.Visible));
                var saved = new GetRDPMsg().ReadRDPMsg().Single();
                Assert.Equal(port, saved.port);
                Assert.Equal("pw", saved.pass);
                // Reading back gives the clear password while the file holds no plain element text
                // for it, so the password is encrypted only in storage.
                Assert.DoesNotContain(">pw<", File.ReadAllText(TestEnv.Store));
                // A successful connect also adds exactly one entry under Recent.
                Assert.Single(new XmlOperate().ReadXmlElements(TestEnv.Store, "Recent"));
                ui.Run(() => TestEnv.CloseConnForm((ConnForm)Application.OpenForms["ConnForm"]));
            }
            server.Stop();
        }

        [Fact]
        public void SavedServersAreListedAndAPickFillsItsLogin()
        {
            TestEnv.Reset();
            // The flags false, true add an address that is not stored yet; RuleTests shows they
            // leave an existing record unchanged.
            new RDPEncrypt().SaveRDPMsg("10.0.0.1", Server("10.0.0.1", 3390, "a", ps: "web"), false, true);
            new RDPEncrypt().SaveRDPMsg("10.0.0.2", Server("10.0.0.2", 2222, "b", "linux", "ops"), false, true);
            using (var ui = new Ui())
            {
                var form = Open(ui);
                ui.Run(() =>
                {
                    var ip = Get<ComboBox>(form, "cbb_ip");
                    // Items are ip:port in saving order, followed by the note in 〔〕 only when the
                    // server has one.
                    Assert.Equal(new[] { "10.0.0.1:3390〔web〕", "10.0.0.2:2222" }, ip.Items.Cast<object>().Select(ip.GetItemText));
                    // Picking the second item loads its saved user, password and system type into
                    // the form.
                    ip.SelectedIndex = 1;
                    Assert.Equal("ops", Get<TextBox>(form, "txt_user").Text);
                    Assert.Equal("b", Get<TextBox>(form, "txt_pass").Text);
                    Assert.True(Get<RadioButton>(form, "rb_linux").Checked);
                    form.Close();
                });
            }
        }

        [Fact]
        public void SwitchingTypeGivesItsDefaultsOrThePickedServersLogin()
        {
            TestEnv.Reset();
            new RDPEncrypt().SaveRDPMsg("10.0.0.2", Server("10.0.0.2", 22, "b", "linux", "ops"), false, true);
            using (var ui = new Ui())
            {
                var form = Open(ui);
                ui.Run(() =>
                {
                    var user = Get<TextBox>(form, "txt_user");
                    var disk = Get<CheckBox>(form, "cb_disk");
                    Get<ComboBox>(form, "cbb_ip").SelectedIndex = 0;
                    // With a saved Linux server picked, switching to Windows gives the Windows
                    // defaults instead of the saved login: user administrator and an empty
                    // password.
                    Get<RadioButton>(form, "rb_win").Checked = true;
                    Assert.Equal("administrator", user.Text);
                    Assert.Equal("", Get<TextBox>(form, "txt_pass").Text);
                    Assert.True(disk.Enabled);
                    // Switching back to the picked server's own type restores its saved user, and
                    // disk sharing is turned off for Linux.
                    Get<RadioButton>(form, "rb_linux").Checked = true;
                    Assert.Equal("ops", user.Text);
                    Assert.False(disk.Enabled);
                    // With nothing picked, Linux falls back to its default user root.
                    Get<ComboBox>(form, "cbb_ip").SelectedIndex = -1;
                    Get<RadioButton>(form, "rb_win").Checked = true;
                    Get<RadioButton>(form, "rb_linux").Checked = true;
                    Assert.Equal("root", user.Text);
                    form.Close();
                });
            }
        }

        [Fact]
        public void DiskSharingStaysCheckedOnlyWhenTheWarningIsAccepted()
        {
            TestEnv.Reset();
            using (var ui = new Ui())
            {
                var form = Open(ui);
                var disk = Get<CheckBox>(form, "cb_disk");
                // Cancel runs first, then OK, so the second round also shows that a refused
                // warning does not stop a later acceptance.
                foreach (var answer in new[] { DialogResult.Cancel, DialogResult.OK })
                {
                    // The click handler shows a warning, and Answering supplies the reply so the
                    // test does not block on the dialog.
                    ui.Answering(answer, () =>
                    {
                        disk.Checked = true;
                        TestEnv.Call(form, "cb_disk_Click", null, EventArgs.Empty);
                    });
                    // The box and the private isShare flag both follow the answer: cleared on
                    // Cancel, kept on OK.
                    Assert.Equal(answer == DialogResult.OK, ui.Run(() => disk.Checked));
                    Assert.Equal(answer == DialogResult.OK, Get<bool>(form, "isShare"));
                }
                ui.Run(() => form.Close());
            }
        }

        [Fact]
        public void TheScreenShareIsRecommendedFirstAndRememberedAfterAPick()
        {
            TestEnv.Reset();
            using (var ui = new Ui())
            {
                var form = Open(ui);
                ui.Run(() =>
                {
                    var sen = Get<ComboBox>(form, "cbb_sen");
                    // The third scale is marked as recommended in its text and is the one selected
                    // on a fresh start.
                    Assert.Equal(new[] { "100%", "80%", "70%(推荐)", "50%" }, sen.Items.Cast<string>());
                    Assert.Equal("70%(推荐)", sen.Text);
                    sen.SelectedIndex = 3;
                    // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
                    // the handler that stores the choice is called directly.
                    TestEnv.Call(form, "cbb_sen_SelectionChangeCommitted", null, EventArgs.Empty);
                    form.Close();
                });
                // A new form shows the stored 50% instead of the recommended default.
                var again = Open(ui);
                Assert.Equal("50%", ui.Run(() => Get<ComboBox>(again, "cbb_sen").Text));
                ui.Run(() => again.Close());
            }
        }
    }
}
