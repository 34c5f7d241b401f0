/*
 * Static helpers reuse one small fixed dialog in two ways: a modal message whose single button
 * closes it with OK, and a modeless loading box with the button hidden, which is kept in a static
 * field until it is closed.
 */
using System.Windows.Forms;

namespace AlleTo
{
    /// <summary>
    /// 提示框与加载框
    /// </summary>
    public partial class BtWindow : Form
    {
        private static BtWindow loading;   //正在显示的加载框

        public BtWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 模态提示框，按下按钮返回1，否则返回0
        /// </summary>
        /// <param name="msg">提示内容</param>
        /// <param name="title">标题</param>
        /// <param name="buttonText">按钮文字</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public static int rdpMessageShow(string msg, string title, string buttonText, int type)
        {
            using (BtWindow bw = new BtWindow())
            {
                bw.Text = title;
                bw.lb_msg.Text = msg;
                bw.btn_ok.Text = buttonText;
                // Only the button sets DialogResult.OK, so closing from the title bar gives Cancel
                // and the call returns 0.
                return bw.ShowDialog() == DialogResult.OK ? 1 : 0;
            }
        }

        /// <summary>
        /// 显示加载框，在UI线程调用
        /// </summary>
        public static void loadingShow(string text)
        {
            loading = new BtWindow();
            loading.lb_msg.Text = text;
            loading.btn_ok.Visible = false;
            loading.Show();
        }

        /// <summary>
        /// 关闭加载框，在UI线程调用；模态窗口打开时Mono不关闭不在任务栏的窗口，所以用Dispose
        /// </summary>
        public static void loadingClose()
        {
            if (loading != null)
            {
                loading.Dispose();
                // Clearing the field makes a repeated close do nothing.
                loading = null;
            }
        }
    }
}
