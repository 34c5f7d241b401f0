/*
 * Loads the "Servers" records from AlleTo.xml in the run folder through XmlOperate.
 */
using System.Collections.Generic;
using AlleTo.model;

namespace AlleTo.dal
{
    class GetRDPMsg
    {
        private string xmlPath = LoginForm.runPath + "AlleTo.xml";//xml存储路径

        /// <summary>
        /// 读取保存的服务器列表，未保存过时返回null
        /// </summary>
        /// <returns></returns>
        public List<RDPClient> ReadRDPMsg()
        {
            return new XmlOperate().ReadXmlElements(xmlPath, "Servers");
        }
    }
}
