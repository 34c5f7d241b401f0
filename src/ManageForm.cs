/*
 * Edit dialog for one stored server. The caller sets ip before showing it, and Load fills the
 * boxes from the stored record with that IP. Save writes the note, the trimmed user and the
 * re-encrypted password back to that record, then closes.
 */
using System;
using System.Windows.Forms;
using AlleTo.dal;
using AlleTo.model;

namespace AlleTo
{
    /// <summary>
    /// 编辑一台已保存服务器的备注、账号和密码
    /// </summary>
    public partial class ManageForm : Form
    {
        public string ip;
        private string xmlPath = LoginForm.runPath + "AlleTo.xml";//xml存储路径
        XmlOperate xmlOp = new XmlOperate();
        RDPEncrypt rdpe = new RDPEncrypt();

        public ManageForm()
        {
            InitializeComponent();
        }

        private void ManageForm_Load(object sender, EventArgs e)
        {
            foreach (RDPClient rdpc in new GetRDPMsg().ReadRDPMsg())
            {
                // If several records share the IP, the last one fills the boxes; if none match,
                // they stay empty.
                if (rdpc.ip == ip)
                {
                    txt_ps.Text = rdpc.ps;
                    txt_user.Text = rdpc.user;
                    txt_pass.Text = rdpc.pass;
                }
            }
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            xmlOp.EditXmlElements(xmlPath, "Servers", ip, "ps", txt_ps.Text);
            xmlOp.EditXmlElements(xmlPath, "Servers", ip, "user", txt_user.Text.Trim());
            xmlOp.EditXmlElements(xmlPath, "Servers", ip, "pass", rdpe.DESCEncryp(txt_pass.Text, RDPEncrypt.desKey));
            this.Close();
        }
    }
}
