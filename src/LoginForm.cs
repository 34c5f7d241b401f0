/*
 * Collects a server address, credentials, server OS, screen mode and a disk-sharing choice, checks
 * the server's port, saves the entry and hands the connection to a ConnForm. The constructor works
 * through an ordered start-up: it resolves the display name, records the first run, relaunches
 * from runPath if needed, writes a desktop shortcut and binds the saved server list and screen
 * modes. Clicking connect reads the controls on the UI thread and passes plain strings to BtnConn
 * on a worker thread, which reaches back into the UI only through Invoke. The fields ispass,
 * isShare and isNew carry choices between the click handlers and BtnConn.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using AlleTo.dal;
using System.Collections.Generic;
using AlleTo.model;
using System.Net;
using System.IO;
using System.Threading;
using System.Diagnostics;
using WindowsShortcut;

namespace AlleTo
{
    public partial class LoginForm : Form
    {
        /// <summary>
        /// Nested delegate that takes the place of System.Action inside this class; every Invoke
        /// call here wraps its lambda in it.
        /// </summary>
        private delegate void Action();

        /// <summary>
        /// 安装目录，可由环境变量ALLETO_RUNPATH指定（以目录分隔符结尾）
        /// </summary>
        internal static string runPath = Environment.GetEnvironmentVariable("ALLETO_RUNPATH") ?? @"C:\Program Files\GalriNor\AlleTo\";
        /// <summary>
        /// Starts true to match the designer's checked "remember" box; each cb_issave click flips
        /// it, and BtnConn chooses the SaveRDPMsg arguments from it.
        /// </summary>
        public bool ispass = true;
        /// <summary>
        /// Becomes true only after the disk-sharing confirmation returns 1, and is cleared whenever
        /// the OS radio buttons change.
        /// </summary>
        public bool isShare=false;
        /// <summary>
        /// When true, BtnConn closes this form and passes the connection to the ConnForm that is
        /// already open, the close button closes only this form, and the screen-mode list is
        /// disabled.
        /// </summary>
        public bool isNew = false;
        /// <summary>
        /// Set in the constructor: softName and auth by SetOEMMsg, soft by CopySelf; SetSetup and
        /// DesktopShortcut read them afterwards.
        /// </summary>
        private string softName = "";
        private string soft = "";
        private string auth = "";
        private string regPath = @"SOFTWARE\AlleTo";
        /// <summary>
        /// Loaded when the field is initialised, before the constructor body; because ReadMsg makes
        /// it the DataSource of cbb_ip, a SelectedIndex in cbb_ip indexes this list directly.
        /// </summary>
        List<RDPClient> rdpcList = new GetRDPMsg().ReadRDPMsg();
        ErrorMsg errorMsg = new ErrorMsg();
        Com c = new Com();
        const int WM_NCHITTEST = 0x0084;
        const int HTCLIENT = 1;
        const int HTCAPTION = 2;
        const int WM_NCLBUTTONDBLCLK = 0x00A3;

        public LoginForm()
        {
            InitializeComponent();
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionEventHandler;
            SetOEMMsg();
            // Whatever SetOEMMsg settled on is shown in front of the fixed title suffix; the
            // subtitle is filled only for a name other than the default.
            lb_softName.Text = softName  + "远程桌面助手";
            if (softName != "星河"){
                lb_subtitle.Text = softName + "与星河(vendor.example)联合研发";
            }
            // Must follow SetOEMMsg, because the first-run report it may send includes auth.
            SetSetup();
            // When the program is not running from runPath, CopySelf starts the copy there and
            // ends this process, so the steps below run only in the copy under runPath; it also
            // sets soft, which DesktopShortcut needs.
            CopySelf();
            new CheckResource().Check();
            DesktopShortcut();

            ReadMsg();
            GetScree();
        }
        /// <summary>
        /// 重写WndProc方法，用于移动无边框窗体
        /// </summary>
        /// <param name="message"></param>
        protected override void WndProc(ref Message message)
        {
            // Clicks in the client area are reported as caption hits, so dragging anywhere on the
            // borderless form moves it; the non-client double-click is swallowed so it cannot
            // resize the window. The listed message numbers go straight to the base handler.
            switch (message.Msg)
            {
                case 20:
                case 14:
                case 13:
                case 78:
                    base.WndProc(ref message);
                    break;
                case WM_NCHITTEST:
                    DefWndProc(ref message);
                    if (message.Result.ToInt32() == HTCLIENT)
                        message.Result = new IntPtr(HTCAPTION);
                    break;
                case WM_NCLBUTTONDBLCLK:
                    break;
                default:
                    base.WndProc(ref message);
                    break;
            }
            if (message.Msg == WM_NCHITTEST)
            {
                if ((int)message.Result == HTCLIENT)
                {
                    message.Result = (IntPtr)HTCAPTION;
                }
            }
        }

        private void LoginForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The form has no border style, so a one-pixel frame is drawn by hand; width and
            // height minus 1 keep the right and bottom edges inside the client area.
            Pen p = new Pen(Color.FromArgb(69, 74, 77), 1);
            g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
            p.Dispose();
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            cbb_sen.Enabled = !this.isNew;
            // The update check runs on its own thread so network delays don't hold up the window,
            // and GetUpdate posts its button changes back through Invoke, so it starts here, once
            // the window handle exists.
            Thread tr = new Thread(() => { GetUpdate(); });
            tr.Start();
        }
        private void btn_conn_Click(object sender, EventArgs e)
        {
            // All three fields are needed; the address box still holds its grey placeholder text
            // when untouched, so it passes this check.
            if (cbb_ip.Text == "" || txt_user.Text == "" || txt_pass.Text == "")
            {
                MessageBox.Show("请填写完整的远程连接信息!", "提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string ipTxt = cbb_ip.Text.Trim().Replace(" ","");
            string userTxt = txt_user.Text.Trim().Replace(" ", ""); 
            string passTxt = txt_pass.Text;
            string senTxt = cbb_sen.Text;
            string sysType = rb_win.Checked ? "windows" : "linux";
            // Control values are captured here on the UI thread, because BtnConn runs on a worker
            // thread; only the text before the first '〔' is used as the address, and text without
            // it passes whole.
            Thread t = new Thread(() => { BtnConn(ipTxt.Split('〔')[0],userTxt,passTxt,senTxt, sysType); });
            try
            {
                t.Start();
            }
            catch(Exception x)
            {
                errorMsg.RecordError("远程连接启动=>" + x.Message);
            }
            
        }

        private void btn_mini_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // A form opened for an extra session closes alone; otherwise the whole process ends.
            if (this.isNew)
            {
                this.Close();
            }
            else
            {
                Environment.Exit(0);
                this.Close();
            }
        }

        private void cbb_ip_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectIndex = cbb_ip.SelectedIndex;
            // SelectedIndex is -1 when the typed text matches no list entry, so nothing is filled
            // in.
            if (selectIndex < 0)
            {
                return;
            }
            txt_user.Text = rdpcList[selectIndex].user;
            txt_pass.Text = rdpcList[selectIndex].pass;


            // Windows is the default; only a sysType of exactly "linux" switches, so null or any
            // other value leaves Windows selected. Changing rb_linux here also runs
            // rb_linux_CheckedChanged, which refills user and password from the same entry.
            rb_linux.Checked = false;
            rb_win.Checked = true;
            if (rdpcList[selectIndex].sysType== "linux")
            {
                rb_linux.Checked = true;
                rb_win.Checked = false;
            }
        }


        private void cb_issave_Click(object sender, EventArgs e)
        {
            ispass = !ispass; 
        }

        private void cb_disk_Click(object sender, EventArgs e)
        {
            // Click arrives after the checkbox has already toggled itself; if sharing was on, the
            // click has just unchecked it and only the flag needs clearing.
            if (isShare) {
                isShare = false;
                return;
            }
            int res = BtWindow.rdpMessageShow("共享本机硬盘会有安全风险,请问您确定要共享硬盘吗?","安全提示:","我已了解",0);
            // The box is forced off first, so every answer except 1 leaves sharing unchecked.
            cb_disk.Checked = false;
            if (res == 1)
            {
                isShare = true;
                cb_disk.Checked = true;
            }
        }

        private void cbb_ip_Enter(object sender, EventArgs e)
        {
            // The grey sample address acts as a placeholder: entering the box clears it and
            // switches to black text, and leaving it empty restores the sample in grey. The
            // password is cleared in both cases.
            if (((ComboBox)sender).Text == "127.0.0.1:3388")
            {
                ((ComboBox)sender).Text = "";
                ((ComboBox)sender).ForeColor = Color.Black;
                txt_pass.Text = "";
                return;
            }
            ((ComboBox)sender).ForeColor = Color.Black;
        }

        private void cbb_ip_Leave(object sender, EventArgs e)
        {
            if (((ComboBox)sender).Text == "")
            {
                ((ComboBox)sender).Text = "127.0.0.1:3388";
                ((ComboBox)sender).ForeColor = Color.LightGray;
                txt_pass.Text = "";
            }
        }

        private void btn_update_Click(object sender, EventArgs e)
        {
            // Update.exe is started from runPath and this process ends so that its files can be
            // replaced.
            System.Diagnostics.Process.Start(runPath + "Update.exe");
            Environment.Exit(0);
            this.Close();
        }

        private void cbb_sen_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Saved under "ScreeModes", which GetScree reads on the next start to reselect this
            // mode.
            c.setRegKey(regPath, "ScreeModes", cbb_sen.Text);
        }

        private void rb_linux_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both checking and unchecking, since the two radio buttons switch together;
            // disk sharing is turned off and disabled for Linux.
            this.cb_disk.Enabled = !rb_linux.Checked;
            cb_disk.Checked = false;
            this.isShare = false;
            int selectIndex = cbb_ip.SelectedIndex;
            string winName = "administrator";
            string linuxName = "root";
            string winPass = "";
            string linuxPass = "";
            // Defaults are administrator and root with empty passwords; the selected entry's
            // credentials replace only the default for its own OS. E.g. for a saved entry with
            // null sysType, switching to Linux shows root with no password, and switching back
            // restores the saved Windows credentials.
            if (selectIndex >= 0 )
            {
                if (rdpcList[selectIndex].sysType == null || rdpcList[selectIndex].sysType == "windows")
                {
                    winName = rdpcList[selectIndex].user;
                    winPass = rdpcList[selectIndex].pass;
                }
                
            }
            if (selectIndex >= 0 && rdpcList[selectIndex].sysType == "linux")
            {
                linuxName = rdpcList[selectIndex].user;
                linuxPass = rdpcList[selectIndex].pass;
            }

            txt_user.Text = rb_linux.Checked? linuxName : winName;
            txt_pass.Text = rb_linux.Checked ? linuxPass : winPass;
        }
        private void ConnNewServer(RDPClient rdpc)
        {
            // Finds the already open form named "ConnForm" by name; it is used only on the isNew
            // path.
            ConnForm cf = (ConnForm)Application.OpenForms["ConnForm"];
            cf.StartConn(rdpc);
        }


        private void ReadMsg()
        {
            cbb_ip.DataSource = rdpcList;
            cbb_ip.DisplayMember = "displayStr";
        }
        private void GetScree() {
            List<string> modesArr = new MyScreeModes().LoadScreenModes();
            cbb_sen.DataSource = modesArr;
            string scree = GetScreeModes();
            if(string.IsNullOrEmpty(scree))
            {
                // No saved mode selects the third entry, so the mode list needs at least three
                // items; a saved mode missing from the list leaves the selection made by the
                // binding.
                cbb_sen.SelectedIndex = 2;
            }
            else
            {
                for (int i=0;i<modesArr.Count;i++)
                {
                    if (scree == modesArr[i])
                    {
                        cbb_sen.SelectedIndex = i;
                    }
                }
            }
        }

        private void CopySelf()
        {
            string runSelf = AppDomain.CurrentDomain.BaseDirectory;
            string runfilePath = Application.ExecutablePath;
            soft = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            // Compares the strings exactly, so runPath must end with a separator, as BaseDirectory
            // does.
            if (runSelf != runPath)
            {
                if(!Directory.Exists(runPath))
                {
                    Directory.CreateDirectory(runPath);
                }
                try{
                    // A failed copy is ignored, and the existing file at the target, if any, is
                    // started instead.
                    File.Copy(runfilePath, runPath + soft + ".exe",true);
                }catch{}
                Process.Start(runPath + soft + ".exe");
                Environment.Exit(0);
                this.Close();
            }

        }
        private void BtnConn(string ipTxt, string userTxt, string passTxt,string senTxt, string sysType)
        {
            // A null result means the address could not be parsed into a client, and no connection
            // test is made.
            RDPClient rdpc = new SetRDPMsg().setRDPClient(ipTxt, userTxt, passTxt,isShare , senTxt, sysType, "");
            if (rdpc == null)
            {
                MessageBox.Show("请填写正确的服务器IP地址和端口号!", "提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // TestNetWin shows the loading window through Invoke; Join waits for that, so the
            // window is up before the blocking port test starts on this worker thread.
            Thread t1 = new Thread(()=> { TestNetWin(); });
            t1.Start();
            t1.Join();
            bool isConn = new TestNet().TestServer(rdpc.ip, rdpc.port);
            this.Invoke(new Action(()=> { BtWindow.loadingClose(); }));
            t1.Abort();
            if (!isConn)
            {
                MessageBox.Show("远程服务器连接失败\r\n1)请检查服务器IP是否正确\r\n2)请检查服务器端口是否正确\r\n3)请联系服务器托管方", "提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            RDPEncrypt rdpe = new RDPEncrypt();
            // With "remember" off, the third argument is true; e.g. ispass true gives
            // SaveRDPMsg(ip, rdpc, false, true).
            if (!ispass)
            {
                rdpe.SaveRDPMsg(rdpc.ip,rdpc,true,ispass);
            }
            else
            {
                rdpe.SaveRDPMsg(rdpc.ip, rdpc, false,ispass);
            }
            rdpe.SaveRecent(rdpc);

            rdpc.sharDisk = isShare;
            if (isNew)
            {
                // Closing this form first and then handing rdpc to the open ConnForm keeps one
                // ConnForm for every session.
                this.Invoke(new Action(() => {
                    this.Close();
                    ConnNewServer(rdpc);
                }));
            }
            else
            {
                ConnForm cf = new ConnForm();
                this.Invoke(new Action(() => {
                    // This form is hidden rather than closed, because its close would end the
                    // program when isNew is false.
                    this.Hide();

                    cf.Size = new Size(rdpc.width, rdpc.hight);
                    cf.Show();
                    cf.StartConn(rdpc);


                }));
                
                
            }
        }
        /// <summary>
        /// 显示测试进度
        /// </summary>
        private void TestNetWin()
        {
            this.Invoke(new Action(() => {
                BtWindow.loadingShow("正在测试连接...");
            }));
        }
        /// <summary>
        /// 获取OEM软件名称
        /// </summary>
        private void SetOEMMsg()
        {
            try
            {
                // A missing stored value throws at ToString, which sends control to the download
                // path below.
                softName = c.getRegKey(regPath, "SoftName").ToString();
                // auth is the executable name up to the first '_', e.g. "abc_AlleTo" gives
                // "abc". A name without '_' is used whole.
                auth = Path.GetFileNameWithoutExtension(Application.ExecutablePath).Split('_')[0];
            }
            catch{
                try
                {
                    auth = Path.GetFileNameWithoutExtension(Application.ExecutablePath).Split('_')[0];
                    using (WebClient wc = new WebClient())
                        softName = wc.DownloadString("http://vip.vendor.example/api.php?action=GetInfo&auth=" + auth);
                    // A reply of "0" stands for no custom name, and the default name is used; the
                    // result is stored so later starts skip the request.
                    if (softName == "0")
                    {
                        softName = "星河";
                    }
                    c.setRegKey(regPath, "SoftName", softName);
                }
                catch (Exception e)
                {
                    errorMsg.RecordError("OEM信息=>" + e.ToString());
                    softName = "星河";
                }
            }
        }
        /// <summary>
        /// 获取上次使用的分辨率
        /// </summary>
        /// <returns></returns>
        private string GetScreeModes()
        {
            try
            {
                // Null tells GetScree that no mode has been saved yet.
                return c.getRegKey(regPath, "ScreeModes").ToString();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 是否全新安装，如果是则记录下来
        /// </summary>
        private void SetSetup()
        {
            try
            {
                // The mere presence of IsSetup marks a previous start; the value is not read.
                c.getRegKey(regPath, "IsSetup").ToString();
            }
            catch
            {
                // The flag is written before the report, so the report is sent at most once even
                // if it fails.
                c.setRegKey(regPath, "IsSetup", "true");
                // Without network the count is lost, and the program starts anyway.
                try
                {
                    using (WebClient wc = new WebClient())
                        wc.DownloadString("http://www.vendor.example/Api/SetupCount?type=AlleTo&agent=" + auth);
                }
                catch (Exception e)
                {
                    errorMsg.RecordError("安装统计=>" + e.ToString());
                }

            }
        }
        private void DesktopShortcut()
        {
            WindowsShortcut.Shortcut shortcut = new WindowsShortcut.Shortcut();
            shortcut.Path = runPath + soft+".exe";
            shortcut.WorkingDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            shortcut.Description = softName  + "远程桌面助手";
            // Runs on every start; the shortcut is named after the display name and points at the
            // copy under runPath.
            shortcut.Save(shortcut.WorkingDirectory+ "/" + shortcut.Description + ".lnk");
        }

        private void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                errorMsg.RecordError("启动错误=>" + e.ExceptionObject.ToString());
            }catch
            {
                errorMsg.RecordError("启动错误1=>" + e.ExceptionObject.ToString());
            }
        }
        private void GetUpdate()
        {
            try
            {
                string[] fp = Directory.GetFileSystemEntries(runPath, "*Mstsc.exe");
                if (fp.Length > 0)
                {

                    FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(fp[0]);
                    string newVersion = new GetMsg().CreateGetHttpResponse("http://www.vendor.example/update/update-mstsc.txt");
                    if (!string.Equals(fileInfo.FileVersion.ToString(), newVersion.Split('#')[0].Trim()))
                    {
                        this.Invoke(new Action(() => {
                            this.btn_update.Text = "更新版本";
                            this.btn_update.Enabled = true;
                        }));
                    }
                }
            }
            catch (Exception x)
            {
                errorMsg.RecordError("更新错误=>" + x.ToString());
            }


        }
        private RDPClient GetServerInfo(string ip)
        {
            foreach (RDPClient rdpc in rdpcList)
            {
                // Prefix match in list order, so the first saved address that starts with the
                // typed text wins; an empty string matches the first entry.
                if(rdpc.ip.IndexOf(ip) == 0)
                {
                    return rdpc;
                }
            }
            return null;
        }

        private void cbb_ip_TextChanged(object sender, EventArgs e)
        {
            string comTxt = cbb_ip.Text;
            RDPClient rdpc = GetServerInfo(comTxt);
            if(rdpc == null)
            {
                txt_user.Text = "administrator";
                txt_pass.Text = "";
            }
            else
            {
                cbb_ip.Text = rdpc.ip;
                cbb_ip.SelectionStart = comTxt.Length;
                cbb_ip.SelectionLength = rdpc.ip.Length - comTxt.Length;
                txt_user.Text = rdpc.user;
                txt_pass.Text = rdpc.pass;
            }
        }
    }
}
