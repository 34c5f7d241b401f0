/*
 * Stores server records in AlleTo.xml and encrypts passwords with DES, using the key's first eight
 * characters as both key and IV and saving the ciphertext as Base64. Saving swaps the record's
 * password for its stored form only while writing.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using AlleTo.model;

namespace AlleTo.dal
{
    class RDPEncrypt
    {
        /// <summary>
        /// 密码加解密的密钥，XmlOperate读取时传入同一个值，取前8个字符
        /// </summary>
        public const string desKey = "YOUR_DES_KEY_HERE";
        /// <summary>
        /// Once this many Recent records exist, SaveRecent deletes records with the incoming IP
        /// before appending it.
        /// </summary>
        private const int recentMax = 10;   //最近连接保留条数
        private string xmlPath = LoginForm.runPath + "AlleTo.xml";//xml存储路径
        XmlOperate xmlOp = new XmlOperate();

        /// <summary>
        /// DES加密，空密码仍为空
        /// </summary>
        public string DESCEncryp(string str, string key)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            byte[] data = Encoding.UTF8.GetBytes(str);
            // The result is Base64 of the DES-CBC ciphertext padded to whole 8-byte blocks. For
            // example, a 2-byte password becomes 8 bytes, which is 12 Base64 characters.
            return Convert.ToBase64String(CreateDES(key).CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }

        /// <summary>
        /// DES解密，空密码仍为空
        /// </summary>
        public string DESCDecryp(string str, string key)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            byte[] data = Convert.FromBase64String(str);
            // Invalid Base64 throws FormatException, and a mismatched key normally fails the
            // padding check with CryptographicException.
            return Encoding.UTF8.GetString(CreateDES(key).CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
        }

        private DES CreateDES(string key)
        {
            DES des = new DESCryptoServiceProvider();
            // The key needs at least eight characters or Substring throws, and those characters
            // must encode to exactly 8 UTF-8 bytes for DES to accept them.
            des.Key = Encoding.UTF8.GetBytes(key.Substring(0, 8));
            des.IV = des.Key;
            return des;
        }

        /// <summary>
        /// 保存服务器信息
        /// </summary>
        /// <param name="ip">服务器IP</param>
        /// <param name="rdpc">RDPClient实例</param>
        /// <param name="resave">是否覆盖已保存的同IP记录</param>
        /// <param name="ispass">是否记住密码，否则密码存为空</param>
        public void SaveRDPMsg(string ip, RDPClient rdpc, bool resave, bool ispass)
        {
            if (resave)
            {
                // Overwriting is a delete of the IP's records followed by the normal insert.
                xmlOp.DelXmlElements(xmlPath, "Servers", ip);
            }
            SaveXml("Servers", rdpc, resave, ispass);
        }

        /// <summary>
        /// 保存最近连接（不存密码，没有地方读取它），超过recentMax条时删除最早的一条
        /// </summary>
        public void SaveRecent(RDPClient rdpc)
        {
            List<RDPClient> recent = xmlOp.ReadXmlElements(xmlPath, "Recent");
            if (recent != null && recent.Count >= recentMax)
            {
                xmlOp.DelXmlElements(xmlPath, "Recent", rdpc.ip);
            }
            SaveXml("Recent", rdpc, false, false);
        }

        private void SaveXml(string eleName, RDPClient rdpc, bool resave, bool ispass)
        {
            // 写入加密后的密码，写完恢复原密码，调用方随后还要用它连接
            string pass = rdpc.pass;
            rdpc.pass = ispass ? DESCEncryp(pass, desKey) : "";
            xmlOp.InfoXmlElemets(xmlPath, eleName, rdpc, resave);
            rdpc.pass = pass;
        }
    }
}
