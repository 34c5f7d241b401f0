/*
 * Hosts remote sessions as tabs. The first tab always holds the server card list, and each
 * connection adds a tab named after the server IP. StartConn moves to the UI thread, refreshes the
 * cards, then builds either a remote desktop control or an SSH text terminal inside the new tab.
 * If that fails, it removes the tab, logs the error and shows a message. Each session removes its
 * own tab when the server ends it, which is what IsConneted observes.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlleTo.dal;
using AlleTo.model;
using AxMSTSCLib;
using Renci.SshNet;

namespace AlleTo
{
    public partial class ConnForm : Form
    {
        public ConnForm()
        {
            InitializeComponent();
        }

        private void ConnForm_Load(object sender, EventArgs e)
        {
            // 卡片页的大小要在它创建控件前设置
            tc_desk.TabPages.Add(new RDPListDeskTopControllerTabPage
            {
                Text = "服务器列表",
                winWidth = tc_desk.DisplayRectangle.Width,
                winHight = tc_desk.DisplayRectangle.Height
            });
        }

        private void ConnForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 登录窗口只是隐藏了，关闭连接窗口即退出程序
            Environment.Exit(0);
        }

        /// <summary>
        /// 服务器是否已有打开的会话
        /// </summary>
        public bool IsConneted(string ip)
        {
            // StartConn names session tabs with the IP, so a present key means a session is open.
            return tc_desk.TabPages.ContainsKey(ip);
        }

        /// <summary>
        /// 打开以服务器IP命名的会话标签页，可在其他线程调用
        /// </summary>
        public void StartConn(RDPClient rdpc)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the caller until the UI thread has run the whole call, including
                // any error box.
                Invoke((MethodInvoker)(() => StartConn(rdpc)));
                return;
            }
            // "+"窗口新保存的服务器要显示为卡片
            var list = (RDPListDeskTopControllerTabPage)tc_desk.TabPages[0];
            if (list.Created)
            {
                list.RefushForm();
                list.CreatTabPage();
            }
            // The Name equals the IP so that ContainsKey finds this tab.
            var tp = new TabPage(rdpc.ip) { Name = rdpc.ip };
            tc_desk.TabPages.Add(tp);
            tc_desk.SelectedTab = tp;
            try
            {
                if (rdpc.sysType == "linux")
                {
                    StartSsh(tp, rdpc);
                }
                else
                {
                    StartRdp(tp, rdpc);
                }
            }
            catch (Exception x)
            {
                // Because the tab is removed first, IsConneted reports false after a failed login.
                CloseTab(tp);
                new ErrorMsg().RecordError("远程连接=>" + x.ToString());
                MessageBox.Show("远程服务器登录失败:" + x.Message, "提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 关闭会话标签页，先离开正在显示的页，焦点不会留在被移除的页上
        /// </summary>
        private void CloseTab(TabPage tp)
        {
            if (tc_desk.SelectedTab == tp)
            {
                // Index 0 is the card list, so the view falls back to it.
                tc_desk.SelectedIndex = 0;
            }
            tc_desk.TabPages.Remove(tp);
        }

        /// <summary>
        /// Windows服务器：远程桌面控件，断开时关闭标签页
        /// </summary>
        private void StartRdp(TabPage tp, RDPClient rdpc)
        {
            var rdp = new AxMsRdpClient9NotSafeForScripting { Dock = DockStyle.Fill };
            tp.Controls.Add(rdp);
            rdp.Server = rdpc.ip;
            rdp.UserName = rdpc.user;
            rdp.DesktopWidth = rdpc.width;
            rdp.DesktopHeight = rdpc.hight;
            rdp.AdvancedSettings9.RDPPort = rdpc.port;
            rdp.AdvancedSettings9.ClearTextPassword = rdpc.pass;
            rdp.AdvancedSettings9.RedirectDrives = rdpc.sharDisk;
            // The handler captures this tab, so any disconnect, including a refused connect,
            // removes exactly this session.
            rdp.OnDisconnected += (s, e) => CloseTab(tp);
            rdp.Connect();
        }

        /// <summary>
        /// Linux服务器：SSH终端，输入的字符发给服务器并显示服务器的回显，会话结束时关闭标签页
        /// </summary>
        private void StartSsh(TabPage tp, RDPClient rdpc)
        {
            // Connect runs synchronously on the UI thread, and a socket or login failure throws
            // into StartConn's catch.
            var ssh = new SshClient(rdpc.ip, rdpc.port, rdpc.user, rdpc.pass);
            ssh.Connect();
            var shell = ssh.CreateShellStream("dumb", 120, 40, 0, 0, 4096);
            var txt = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                BackColor = Color.Black,
                ForeColor = Color.White,
                Font = new Font(FontFamily.GenericMonospace, 10F)
            };
            tp.Controls.Add(txt);
            txt.KeyPress += (s, e) =>
            {
                // Backspace is sent as DEL (0x7f). Marking the key handled stops the box from
                // editing itself, so only the server's echo changes the text.
                shell.Write(e.KeyChar == '\b' ? "\x7f" : e.KeyChar.ToString());
                shell.Flush();
                e.Handled = true;
            };
            // A WinForms timer ticks on the UI thread, so the handler can update txt without
            // Invoke.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                try
                {
                    // Strips CSI escape sequences and carriage returns, then turns each newline
                    // into CRLF for the TextBox. For example, "ls\r\n\x1b[0mok" becomes "ls\nok"
                    // and then "ls\r\nok".
                    string text = Regex.Replace(shell.Read(), @"\x1b\[[0-9;?]*[A-Za-z]|\r", "").Replace("\n", "\r\n");
                    if (text != "")
                    {
                        string all = txt.Text;
                        foreach (char ch in text)
                        {
                            // Each echoed backspace drops the last character, or nothing when the
                            // text is empty. For example, "abc" followed by "\b\bd" gives "ad".
                            all = ch == '\b' ? all.Substring(0, Math.Max(0, all.Length - 1)) : all + ch;
                        }
                        txt.Text = all;
                        txt.SelectionStart = all.Length;
                        txt.ScrollToCaret();
                    }
                    // 会话结束后ShellStream已被释放，Flush抛出ObjectDisposedException
                    shell.Flush();
                }
                catch (ObjectDisposedException)
                {
                    // Stopping the timer first prevents further ticks on the disposed stream.
                    timer.Stop();
                    ssh.Dispose();
                    CloseTab(tp);
                }
            };
            timer.Start();
        }
    }
}
