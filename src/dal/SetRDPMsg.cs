/*
 * Builds an RDPClient from the values entered for a connection. setRDPClient first has setIpPort
 * check "ip" or "ip:port" and write both into the shared rdpc field. Only if that succeeds does it
 * fill in the user, password, disk sharing, note, system type and, when a quality string is given,
 * the desktop size. It returns null when the address or port is rejected.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using AlleTo.model;

namespace AlleTo.dal
{
    class SetRDPMsg
    {
        /// <summary>
        /// The helpers fill this one object step by step, and setRDPClient returns it. A second
        /// call on the same instance updates and returns the same object.
        /// </summary>
        RDPClient rdpc = new RDPClient();

        List<RDPClient> rdpcList;

        /// <summary>
        /// 设置服务器信息
        /// </summary>
        /// <param name="ipPort">服务器IP:PORT</param>
        /// <param name="user">登陆用户</param>
        /// <param name="passwd">登陆密码</param>
        /// <param name="isShare">是否共享磁盘</param>
        /// <param name="sense"> 自定义画面质量</param>
        /// <param name="sysType">系统类型</param>
        /// <param name="ps"></param>
        /// <returns></returns>
        public RDPClient setRDPClient(string ipPort, string user, string passwd, bool isShare,string sense ,string sysType,string ps="")
        {
            // The stored list is read here only to copy an existing note.
            rdpcList = new GetRDPMsg().ReadRDPMsg();
            if (setIpPort(ipPort,sysType))
            {
                rdpc.user = user;
                rdpc.pass = passwd;
                rdpc.sharDisk = isShare;
                // With an empty note, the note is copied from the stored entry whose IP before any
                // ':' matches; if several entries match, the last one wins.
                if (ps == ""&&rdpcList!=null)
                {
                    foreach (var item in rdpcList)
                    {
                        if (rdpc.ip == item.ip.Split(':')[0])
                        {
                            ps = item.ps;
                        }
                    }
                }
                rdpc.ps = ps;
                // setIpPort has already run with the raw value, so an empty type without a port
                // gets port 22 even though the type is stored as "windows".
                if (sysType == "")
                {
                    sysType = "windows";
                }
                rdpc.sysType = sysType;
                // With an empty quality string, width and height are left unset.
                if (sense != "")
                {
                    GetSense(sense);
                }
                return rdpc;
            }
            return null;
        }

        private bool setIpPort(string ipPort,string sysType)
        {
            var b = false;
            if (ipPort.IndexOf(':') > 0)
            {
                var IpPort = ipPort.Split(':');
                if (getRDPCIp(IpPort[0]))
                {
                    b = getRDPCPort(IpPort[1]);
                }
                return b;
            }
            b = getRDPCIp(ipPort);
            // Without a port, "windows" gets 3389 and any other type gets 22. The port is set even
            // when the IP fails to parse.
            if (sysType == "windows")
            {
                rdpc.port = 3389;
            }
            else
            {
                rdpc.port = 22;
            }
                
            return b;
        }

        private bool getRDPCIp(string ipStr)
        {
            IPAddress ipAddress;
            if (IPAddress.TryParse(ipStr, out ipAddress))
            {
                rdpc.ip = ipStr;
                return true;
            }
            return false;
        }

        private bool getRDPCPort(string port)
        {
            try
            {
                // Text that is not a number, or is too large, throws and returns false. A port
                // outside 1 to 65535 returns false, but rdpc.port keeps that value.
                rdpc.port = Convert.ToInt32(port);

                if (rdpc.port < 1 || rdpc.port > 65535)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 设置大小
        /// </summary>
        /// <param name="sense">百分数，可以换成字符串</param>
        private void GetSense(string sense)
        {
            // An unknown string keeps Rate at 0, which sets both sizes to 0. "70%(推荐)" on a
            // 1920×1080 screen gives 1344×756.
            var Rate = 0.0;
            switch (sense)
            {
                case "100%":
                    Rate = 1;
                    break;
                case "80%":
                    Rate = 0.8;
                    break;
                case "70%(推荐)":
                    Rate = 0.7;
                    break;
                case "50%":
                    Rate = 0.5;
                    break;
                default:
                    break;
            }
            var sw = Screen.PrimaryScreen.Bounds.Width;
            var sh = Screen.PrimaryScreen.Bounds.Height;
            rdpc.width = System.Convert.ToInt32(sw * Rate);
            rdpc.hight = System.Convert.ToInt32(sh * Rate);
        }


        private void getSense(string sense)
        {
            var cboStc = sense.IndexOf('(');
            if (cboStc > 0)
            {
                sense = sense.Remove(cboStc);
            }
            var cboSizes = sense.Split('×');
            rdpc.width = System.Convert.ToInt32(cboSizes[0]);
            rdpc.hight = System.Convert.ToInt32(cboSizes[1]);
        }
    }
}
