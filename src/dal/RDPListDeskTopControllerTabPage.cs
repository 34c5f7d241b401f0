/*
 * Shows each saved remote server as a clickable card on a tab page, and rebuilds the whole page
 * after every edit, delete or favourite toggle. CreatTabPage reloads allList from GetRDPMsg and
 * lays out cards in up to two rows: a favourites row, shown only when at least one server is a
 * favourite, and a bottom row for the other servers plus a "+" card. Handlers find their server
 * through control names built from the IP, such as "ll_del_" + ip, or through the text of the
 * card's child label named "lb_ser_ip". Changes are followed by RefushForm and then CreatTabPage,
 * so the old controls are cleared before new ones are added. Clicking a card starts a thread that
 * runs ConnServer, which sends its UI work back to the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using AlleTo.model;
using AlleTo.Properties;
using Point = System.Drawing.Point;

namespace AlleTo.dal
{
    class RDPListDeskTopControllerTabPage : TabPage
    {
        /// <summary>
        /// Path of the XML store, built from LoginForm.runPath; the delete and favourite handlers
        /// write to it through XmlOperate.
        /// </summary>
        private string xmlPath = LoginForm.runPath + "AlleTo.xml";//xml存储路径
        XmlOperate xmlOp = new XmlOperate();
        /// <summary>
        /// winWidth and winHight size the outer panel, and winWidth also sets the row padding. Both
        /// must be set before the control is created, because OnCreateControl builds the page at
        /// once.
        /// </summary>
        public int winWidth;
        public int winHight;
        /// <summary>
        /// CreatTabPage replaces this list each time it runs; ConnServer and HasCollected search
        /// it.
        /// </summary>
        public List<RDPClient> allList = new List<RDPClient>();
        /// <summary>
        /// One tooltip is shared by the favourite icons of all cards.
        /// </summary>
        ToolTip tt = new ToolTip();     //工具提示条
        /// <summary>
        /// 加载控件
        /// </summary>
        protected override void OnCreateControl()
        {
            // The cards are built before the base handler runs, so the page has its content when
            // it is first created.
            CreatTabPage();
            base.OnCreateControl();
        }

        #region 鼠标点击、移动控件
        /// <summary>
        /// 重连远程服务器
        /// </summary>
        private void btn_ser_Click(object sender, MouseEventArgs e)
        {
            var btn_ser = (Button)sender;
            // Right clicks do nothing. Clicks on a card's labels are also forwarded here, with the
            // card button as sender.
            if (e.Button == MouseButtons.Right) return;
            // The IP is the text of the child label named "lb_ser_ip" that CreatTabPage adds to
            // each card. The first match starts the connection and returns.
            foreach (Control contro in btn_ser.Controls)
            {
                if (contro.Name != "lb_ser_ip") continue;
                var ip = contro.Text;
                // ConnServer blocks on a thread Join and a socket test, so it runs off the UI
                // thread, which stays free to show the loading window.
                var writeConn = new Thread(() => ConnServer(ip));
                writeConn.Start();
                return;
            }
            // Reached only when the card has no label named "lb_ser_ip".
            new ErrorMsg().RecordError("重连服务器=>未找到服务器信息");
        }
        /// <summary>
        /// 创建新的连接
        /// </summary>
        private void btn_new_Click(object sender, EventArgs e)
        {
            CreatNew();
        }

        /// <summary>
        /// 编辑服务器
        /// </summary>
        private void ll_edit_Click(object sender, EventArgs e)
        {
            var ll_edit = (LinkLabel)sender;
            var ip = SplitLinkLabelName(ll_edit.Name,"edit");
            // ShowDialog is modal, so the rebuild below runs only after the window is closed.
            new ManageForm { Text = ip , ip = ip}.ShowDialog();
            RefushForm();
            CreatTabPage();
        }

        /// <summary>
        /// 删除服务器
        /// </summary>
        private void ll_del_Click(object sender, EventArgs e)
        {
            var ll_del = (LinkLabel)sender;
            var dialogResult = MessageBox.Show(@"您确定要删除这条远程记录吗?", @"提示:", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            // Any answer other than OK leaves the record untouched.
            if (dialogResult != DialogResult.OK) return;
            var isDelete = xmlOp.DelXmlElements(xmlPath, "Servers", SplitLinkLabelName(ll_del.Name));
            // The page is rebuilt only when the delete reports success; otherwise the old cards
            // stay as they are.
            if (isDelete)
            {
                RefushForm();
                CreatTabPage();
            }
            else
            {
                MessageBox.Show(@"删除失败!", @"提示:", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 鼠标移动到按钮上的事件
        /// </summary>
        private void btn_ser_MouseMove(object sender, MouseEventArgs e)
        {
            var btn_ser = (Button)sender;
            // Only the "+" card changes its text colour; server cards change only their border and
            // hover background.
            if (btn_ser.Name == "btn_new")
            {
                btn_ser.ForeColor = System.Drawing.Color.FromArgb(255, 173, 36);
            }
            btn_ser.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(255, 173, 36);
            btn_ser.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// 鼠标移出按钮控件
        /// </summary>
        private void btn_ser_MouseLeave(object sender, EventArgs e)
        {
            var btn_ser = (Button)sender;
            // Restores ButtonFace, the text colour CreatTabPage gives the "+" card.
            if (btn_ser.Name == "btn_new")
            {
                btn_ser.ForeColor = SystemColors.ButtonFace;
            }
            btn_ser.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
        }

        /// <summary>
        /// 鼠标移入收藏
        /// </summary>
        private void ll_coll_MouseMove(object sender, MouseEventArgs e)
        {
            var ll_coll = (LinkLabel)sender;
            // Both the edit and delete links use this handler, with the same orange as the card
            // border on hover.
            ll_coll.LinkColor = System.Drawing.Color.FromArgb(255, 173, 36);
        }

        /// <summary>
        /// 鼠标移出收藏框
        /// </summary>
        private void ll_coll_MouseLeave(object sender, EventArgs e)
        {
            var ll_coll = (LinkLabel)sender;
            ll_coll.LinkColor = System.Drawing.Color.Silver;
        }

        /// <summary>
        /// 收藏开关
        /// </summary>
        private void pb_coll_Click(object sender, EventArgs e)
        {
            var pb_coll = (PictureBox)sender;
            // The icon is named "pb_top_<ip>" on a card that is not a favourite and
            // "pb_bottom_<ip>" on a favourite. So "top" writes "true" and "bottom" writes "false".
            var isAdd = pb_coll.Name.Split('_')[1]=="top";
            // The default flag strips any port from the IP, and the flag is stored in lower case,
            // as "true" or "false".
            xmlOp.EditXmlElements(xmlPath, "Servers", SplitLinkLabelName(pb_coll.Name), "iscollect",isAdd.ToString().ToLower());
            // Rebuilding after the write moves the card between the favourites row and the bottom
            // row.
            RefushForm();
            CreatTabPage();
        }

        /// <summary>
        /// 鼠标移动到收藏按钮
        /// </summary>
        private void pb_coll_MouseHover(object sender, EventArgs e)
        {
            var pb_coll = (PictureBox)sender;
            // A card that RefushForm cleared can still get a pending hover; it is no longer shown.
            if (pb_coll.TopLevelControl == null) return;
            // The same name rule picks the hover image and tooltip; pb_coll_MouseLeave uses it
            // again to restore the plain image.
            var isAdd = pb_coll.Name.Split('_')[1] == "top";
            if (isAdd)
            {
                tt.Show("添加收藏", pb_coll);
                pb_coll.Image = Resources.zidinse;
            }
            else
            {
                pb_coll.Image = Resources.zidise;
                tt.Show("取消收藏", pb_coll);
            }
        }
        /// <summary>
        /// 鼠标离开收藏按钮
        /// </summary>
        private void pb_coll_MouseLeave(object sender, EventArgs e)
        {
            var pb_coll = (PictureBox)sender;
            // zidin for "top" and zidi for "bottom", the same images CreatTabPage sets at first.
            pb_coll.Image = pb_coll.Name.Split('_')[1] == "top" ? Resources.zidin : Resources.zidi;
        }
        /// <summary>
        /// 按Label直接重连服务器
        /// </summary>
        private void lb_ser_MouseClick(object sender, MouseEventArgs e)
        {
            // The labels cover the card button and receive its clicks. The click is passed on with
            // the parent button as sender, so btn_ser_Click can find the IP label among that
            // button's children.
            var lb_ser = (Control)sender;
            var button = (Button)lb_ser.Parent;
            btn_ser_Click(button, e);
        }

        /// <summary>
        /// 鼠标移动到Label
        /// </summary>
        private void lb_ser_MouseMove(object sender, MouseEventArgs e)
        {
            var lb_ser = (Label)sender;
            var button = (Button)lb_ser.Parent;
            // Null is passed as the event arguments; btn_ser_MouseMove does not read them.
            btn_ser_MouseMove(button, null);
        }

        /// <summary>
        /// 鼠标移出Label
        /// </summary>
        private void lb_ser_MouseLeave(object sender, EventArgs e)
        {
            var lb_ser = (Label)sender;
            var button = (Button)lb_ser.Parent;
            // As with the move handler, the label's parent button gets the leave styling, and the
            // null arguments are not read.
            btn_ser_MouseLeave(button, null);
        }
        #endregion
        #region 连接服务器
        /// <summary>
        /// Runs on the worker thread started by btn_ser_Click. It needs an open form named
        /// "ConnForm" that holds a tab control "tc_desk", whose size sets the remote desktop size.
        /// </summary>
        public void ConnServer(string ip)
        {
            var formSer = (ConnForm)Application.OpenForms["ConnForm"];
            var tabConn = (TabControl)formSer.Controls["tc_desk"];
            // If this IP is already connected, the method shows a warning and stops.
            if (formSer.IsConneted(ip))
            {
                MessageBox.Show(@"该服务器已连接!", @"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The loop does not stop at the first match, so each entry in allList whose ip equals
            // the card's text is checked in turn.
            foreach (var rdpc in allList)
            {
                if (rdpc.ip != ip) continue;
                // An entry with an empty password opens LoginForm in new mode instead of
                // connecting, and the method ends.
                if (rdpc.pass == "")
                {
                    new LoginForm{isNew = true}.ShowDialog();
                    return;
                }
                // The card panel is disabled during the TCP test, so its cards cannot be clicked
                // until the test ends.
                LockController(true);
                var tw = new Thread(() => TestNetWin());
                tw.Start();
                // The helper has shown the loading window before the test starts, so the close
                // below cannot run ahead of the show and leave the window open.
                tw.Join();
                var isConn = new TestNet().TestServer(rdpc.ip, rdpc.port);
                // The loading window is closed through Invoke before the helper thread is aborted.
                this.Invoke((Action)(() => { BtWindow.loadingClose(); }));
                tw.Abort();
                // The panel is enabled again before the result is shown, whether the test passed
                // or failed.
                LockController(false);
                if (!isConn)
                {
                    MessageBox.Show("远程服务器连接失败\r\n1)请检查服务器IP是否正确\r\n2)请检查服务器端口是否正确\r\n3)请联系服务器托管方", @"提示:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A server is saved as a recent connection only after a successful test.
                new RDPEncrypt().SaveRecent(rdpc);//保存最近连接
                // The desktop gets the tab control's size plus 2 in width and 12 in height; a
                // 1000×700 tab gives 1002×712.
                rdpc.width = tabConn.Width + 2;
                rdpc.hight = tabConn.Height + 12;
                formSer.StartConn(rdpc);
            }
        }
        /// <summary>
        /// 锁定当前tabPage控件
        /// </summary>
        /// <param name="islock"></param>
        private void LockController(bool islock)
        {
            // Looks up the "flp_index" panel made by CreatTabPage. If the page has been cleared
            // and not yet rebuilt, nothing happens.
            var contr = Controls["flp_index"];
            if (contr == null) return;
            Action act = () =>
            {
                if (islock)
                {
                    contr.Enabled = false;
                }
                else
                {
                    contr.Enabled = true;
                }
            };
            // Invoke runs the change on the UI thread and waits for it, because ConnServer calls
            // this from its worker thread.
            this.Invoke(act);
        }
        #endregion
        /// <summary>
        /// 创建新服务器
        /// </summary>
        private void CreatNew()
        {
            new LoginForm{isNew = true}.ShowDialog();
        }
        /// <summary>
        /// 获取服务器列表
        /// </summary>
        /// <returns></returns>
        private List<RDPClient> RDPList()
        {
            // Returns a new list holding the same RDPClient objects as allList, and CreatTabPage
            // loops over it.
            var list = new List<RDPClient>();
            foreach (var t in allList)
            {
                list.Add(t);
            }
            return list;
        }
        /// <summary>
        /// 切割出对应的LinkLable名称后面的服务器IP
        /// </summary>
        /// <param name="name"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        private  string  SplitLinkLabelName(string name,string flag="del")
        {
            // Control names split on '_' put the IP, with any port, at index 2, as in
            // "ll_del_<ip>" or "pb_top_<ip>". With "del", anything from ':' on is dropped; any
            // other flag returns index 2 whole. An IP without ':' comes back unchanged either way.
            var llNames = name.Split('_');
            if (flag == "del")
            {
                var ips = llNames[2].Split(':');
                return ips[0];
            }
            return llNames[2];
        }
        #region 刷新窗口
        /// <summary>
        /// A local delegate used for the Invoke calls; inside this class it hides System.Action.
        /// </summary>
        private delegate void Action();
        /// <summary>
        /// 刷新窗口
        /// </summary>
        public void RefushForm()
        {
            try
            {
                // Removes every child control so CreatTabPage can add a fresh "flp_index" panel;
                // any exception thrown here is swallowed.
                Controls.Clear();
            }
            catch
            {
                // ignored
            }
        }
        #endregion
        /// <summary>
        /// 显示测试窗口
        /// </summary>
        private void TestNetWin()
        {
            // Runs on the helper thread. Invoke waits until the loading window is shown on the UI
            // thread, and ConnServer's Join depends on that wait.
            this.Invoke((Action)(() => { BtWindow.loadingShow("正在测试连接..."); }));
        }
        /// <summary>
        /// 检测当前是否含有收藏的服务器
        /// </summary>
        /// <returns></returns>
        private bool HasCollected()
        {
            // The whole list is scanned; the result is true if any entry is a favourite, and false
            // for an empty list.
            var has = false;
            foreach (var t in allList)
            {
                if (t.iscollect) has = true;
            }
            return has;
        }
        /// <summary>
        /// 创建标签
        /// </summary>
        public void CreatTabPage()
        {   
            // The side padding of each row is twice winWidth / 15; a width of 900 gives 60, so 120
            // px on each side.
            var lineHigh = winWidth / 15;   //分割线位置
            // The server list is read from the store again on every rebuild.
            allList = new GetRDPMsg().ReadRDPMsg();
            // The outer panel stacks the rows top to bottom, with 40 px of top padding and
            // scrolling. LockController finds it by its name.
            var flp = new FlowLayoutPanel
            {
                Name = "flp_index",
                Padding = new System.Windows.Forms.Padding(0, 40, 0, 0),
                FlowDirection = FlowDirection.TopDown,
                AutoScroll = true,
                Width = winWidth,
                Height = winHight,
                
            };
            var flp_line_top = new FlowLayoutPanel
            {
                AutoSize = true,
                WrapContents = true,
                Padding = new Padding(lineHigh * 2, 0, lineHigh * 2, 0)
            };
            // The favourites row is added first, so when it exists it sits above the bottom row.
            if (HasCollected())
            {
                flp.Controls.Add(flp_line_top);
            }
            // The bottom row always exists; it holds the servers that are not favourites, with the
            // "+" card at its end.
            var flp_line_bottom = new FlowLayoutPanel
            {
                Parent = flp,
                AutoSize = true,
                WrapContents = true,
                Padding = new Padding(lineHigh * 2, 0, lineHigh * 2, 0)
            };
            flp.Controls.Add(flp_line_bottom);
            Controls.Add(flp);
            foreach (var rdpc in RDPList())
            {
                var btn_ser = new Button();
                // The iscollect flag decides which row gets the card.
                var flp2 = rdpc.iscollect ? flp_line_top : flp_line_bottom;
                flp2.Controls.Add(btn_ser);
                btn_ser.TextAlign = ContentAlignment.TopCenter;
                // Every card has the same name, "btn_ser"; handlers tell cards apart by the names
                // and text of their child controls.
                btn_ser.Name = "btn_ser";
                btn_ser.MouseClick += btn_ser_Click;
                btn_ser.MouseMove += btn_ser_MouseMove;
                btn_ser.MouseLeave += btn_ser_MouseLeave;
                var label_des = new Label
                {
                    Parent = btn_ser,
                    Text = rdpc.ps
                };
                label_des.MouseClick += lb_ser_MouseClick;
                label_des.MouseMove += lb_ser_MouseMove;
                label_des.MouseLeave += lb_ser_MouseLeave;
                label_des.Height = 20;
                label_des.Width = 130;
                label_des.TextAlign = ContentAlignment.MiddleCenter;
                label_des.Location = new Point(25, 10);
                label_des.ForeColor =  System.Drawing.Color.FromArgb(64, 64, 64);
                label_des.BackColor = System.Drawing.Color.Transparent;
                // btn_ser_Click searches for the name "lb_ser_ip", and this label's text is the IP
                // it passes to ConnServer.
                var label_IP = new Label
                {
                    Name = "lb_ser_ip",
                    Parent = btn_ser,
                    Text = rdpc.ip
                };
                label_IP.MouseClick += lb_ser_MouseClick;
                label_IP.MouseMove += lb_ser_MouseMove;
                label_IP.MouseLeave += lb_ser_MouseLeave;
                label_IP.Height = 20;
                label_IP.Width = 140;
                label_IP.TextAlign = ContentAlignment.MiddleCenter;
                label_IP.Location = new Point(20, 33);
                label_IP.ForeColor = System.Drawing.Color.DimGray;
                label_IP.BackColor = System.Drawing.Color.Transparent;
                var label_USER = new Label
                {
                    Parent = btn_ser,
                    Text = rdpc.user
                };
                label_USER.MouseClick += lb_ser_MouseClick;
                label_USER.MouseMove += lb_ser_MouseMove;
                label_USER.MouseLeave += lb_ser_MouseLeave;
                label_USER.Height = 20;
                label_USER.Width = 130;
                label_USER.TextAlign = ContentAlignment.MiddleCenter;
                label_USER.Location = new Point(25, 55);
                label_USER.ForeColor = System.Drawing.Color.DimGray;
                label_USER.BackColor = System.Drawing.Color.Transparent;
                // A sysType of "linux" gets the Linux icon; any other value gets the Windows icon.
                var pic_sys = new PictureBox
                {
                    Parent = btn_ser,
                    Image = rdpc.sysType == "linux" ? Resources.linux : Resources.windows1
                };
                pic_sys.Width = 20;
                pic_sys.Height = 20;
                pic_sys.Location = new Point(5,5);
                pic_sys.BackColor = System.Drawing.Color.Transparent;
                // The name prefix sets the toggle direction read by pb_coll_Click: a favourite
                // gets "pb_bottom_", so a click removes it, and any other card gets "pb_top_".
                var pic_coll = new PictureBox
                {
                    Parent = btn_ser,
                    Name = rdpc.iscollect ? "pb_bottom_" + rdpc.ip : "pb_top_" + rdpc.ip,
                    Image = rdpc.iscollect ? Resources.zidi : Resources.zidin
                };
                pic_coll.Click += pb_coll_Click;
                pic_coll.MouseHover += pb_coll_MouseHover;
                pic_coll.MouseLeave += pb_coll_MouseLeave;
                pic_coll.Width = 16;
                pic_coll.Height = 16;
                pic_coll.Location = new Point(160, 5);
                pic_coll.BackColor = System.Drawing.Color.Transparent;
                var lb_line = new Label
                {
                    Parent = btn_ser,
                    Text = @"----------------------------",
                    Location = new Point(5, 75),
                    ForeColor = SystemColors.AppWorkspace,
                    AutoSize = true,
                    BackColor = System.Drawing.Color.Transparent
                };
                // Link names carry the IP for SplitLinkLabelName; the edit handler keeps the port
                // and the delete handler strips it.
                var ll_edit = new LinkLabel
                {
                    Parent = btn_ser,
                    Text = @"编辑",
                    Name= "ll_edit_"+rdpc.ip
                };
                ll_edit.Click += ll_edit_Click;
                ll_edit.MouseMove += ll_coll_MouseMove;
                ll_edit.MouseLeave += ll_coll_MouseLeave;
                ll_edit.Height = 20;
                ll_edit.Width = 30;
                ll_edit.TextAlign = ContentAlignment.MiddleRight;
                ll_edit.Location = new Point(55, 85);
                ll_edit.LinkBehavior = LinkBehavior.HoverUnderline;
                ll_edit.LinkColor = System.Drawing.Color.Silver;
                ll_edit.BackColor = System.Drawing.Color.Transparent;
                var lb_lin1 = new Label
                {
                    Parent = btn_ser,
                    Text = @"|",
                    TextAlign = ContentAlignment.MiddleCenter,
                    Size = new System.Drawing.Size(6, 10),
                    Location = new Point(85, 90),
                    ForeColor = SystemColors.AppWorkspace,
                    BackColor = System.Drawing.Color.Transparent
                };
                var ll_del = new LinkLabel
                {
                    Parent = btn_ser,
                    Text = @"删除",
                    Name = "ll_del_" + rdpc.ip

                };
                ll_del.Click += ll_del_Click;
                ll_del.MouseMove += ll_coll_MouseMove;
                ll_del.MouseLeave += ll_coll_MouseLeave;
                ll_del.Height = 20;
                ll_del.Width = 30;
                ll_del.TextAlign = ContentAlignment.MiddleLeft;
                ll_del.Location = new Point(92, 85);
                ll_del.LinkBehavior = LinkBehavior.HoverUnderline;
                ll_del.LinkColor = System.Drawing.Color.Silver;
                ll_del.BackColor = System.Drawing.Color.Transparent;
                // The children are placed at fixed positions that fit inside this 182×115 card.
                btn_ser.Height = 115;
                btn_ser.Width = 182;
                btn_ser.BackColor = System.Drawing.Color.White;
                btn_ser.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
                btn_ser.FlatStyle = FlatStyle.Flat;
                btn_ser.Margin = new Padding(10);
            }
            {
                //新连接
                var btn_new = new Button();
                // The "+" card is always last in the bottom row, even when there are no servers,
                // and it opens the new-connection dialog instead of connecting.
                flp_line_bottom.Controls.Add(btn_new);
                btn_new.Name = "btn_new";
                btn_new.Text = @"+";
                btn_new.MouseMove += btn_ser_MouseMove;
                btn_new.MouseLeave += btn_ser_MouseLeave;
                btn_new.Font = new System.Drawing.Font("宋体", 70F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
                btn_new.ForeColor = SystemColors.ButtonFace;
                btn_new.BackColor = System.Drawing.Color.White;
                btn_new.Click += btn_new_Click;
                btn_new.Height = 115;
                btn_new.Width = 182;
                btn_new.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
                btn_new.FlatStyle = FlatStyle.Flat;
                btn_new.Margin = new Padding(10);
            }
        }
    }
}
