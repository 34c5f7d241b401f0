// Stand-in for the Windows remote-desktop ActiveX control (mstscax), which has no COM under
// Mono. It opens a TCP connection to Server:RDPPort, shows what it was asked for, and raises
// OnDisconnected when the server closes the connection. It draws no remote desktop.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace AxMSTSCLib
{
    public class AxMsRdpClient9NotSafeForScripting : Label
    {
        public class Settings
        {
            public int RDPPort = 3389;
            public string ClearTextPassword;
            public bool RedirectDrives;
        }

        public string Server;
        public string UserName;
        public int DesktopWidth;
        public int DesktopHeight;
        public Settings AdvancedSettings9 = new Settings();
        public event EventHandler OnDisconnected;
        private TcpClient client;

        public void Connect()
        {
            client = new TcpClient(Server, AdvancedSettings9.RDPPort);
            Text = string.Format("远程桌面 {0}:{1}\r\n用户 {2}\r\n桌面 {3}×{4}\r\n共享硬盘 {5}",
                Server, AdvancedSettings9.RDPPort, UserName, DesktopWidth, DesktopHeight,
                AdvancedSettings9.RedirectDrives ? "是" : "否");
            new Thread(() =>
            {
                try
                {
                    while (client.GetStream().Read(new byte[256], 0, 256) > 0) { }
                }
                catch (IOException) { }
                try
                {
                    BeginInvoke((MethodInvoker)(() => OnDisconnected?.Invoke(this, EventArgs.Empty)));
                }
                catch (InvalidOperationException) { }   // the control is already gone
            }) { IsBackground = true }.Start();
        }
    }
}
