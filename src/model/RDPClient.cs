/*
 * Plain data record for one remote server, written and read through XmlOperate. In ConnForm, a
 * sysType of "linux" selects SSH and any other value selects remote desktop.
 */
namespace AlleTo.model
{
    /// <summary>
    /// 远程服务器信息，字段名与XmlOperate.InfoXmlElemets写入的节点名一致
    /// </summary>
    public class RDPClient
    {
        public string ip;
        public int port;
        public string user;
        public string pass;
        public int width;
        public int hight;
        public bool sharDisk;
        public string ps;
        public bool status;
        public int conntime;
        public bool iscollect;
        public string sysType;

        /// <summary>
        /// IP下拉框显示的文字：ip:port〔备注〕，连接时在〔处截断
        /// </summary>
        public string displayStr
        {
            get { return ip + ":" + port + (string.IsNullOrEmpty(ps) ? "" : "〔" + ps + "〕"); }
        }
    }
}
