/*
 * Stores and reads RDPClient entries in an XML file whose root holds a Servers list and a Recent
 * list, and offers generic XmlSerializer helpers for strings and files. Writing builds each
 * RDPClient element by hand in InfoXmlElemets. Reading turns each child back into an RDPClient
 * through XmlDeserialize and then decrypts its pass. Every file method loads the document from the
 * path, changes it in memory and saves it back, so calls share no state beyond the file itself.
 * OpenXml and the loaders set XmlResolver to null, so external resources a document refers to are
 * not fetched.
 */
using AlleTo.model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
namespace AlleTo.dal
{
    class XmlOperate
    {
        /// <summary>  
        /// 将一个对象按XML序列化的方式写入到一个流  
        /// </summary>  
        /// <param name="stream">目标流</param>  
        /// <param name="obj">要序列化的对象</param>  
        /// <param name="encoding">编码方式</param>  
        void XmlSerializeInternal(Stream stream, object obj, Encoding encoding)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("o");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            // The serializer is built from the runtime type of obj, not the declared type, so a
            // derived object is written with all of its own members.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineChars = "\r\n";
            settings.Encoding = encoding;
            settings.IndentChars = "    ";
            // XmlWriter.Create leaves CloseOutput false by default, so disposing the writer
            // flushes it but keeps the caller's stream open; XmlSerialize relies on this to read
            // the MemoryStream afterwards.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, obj);
                writer.Close();
            }
        }
    
        /// <summary>  
        /// 将一个对象序列化为XML字符串  
        /// </summary>  
        /// <param name="obj">要序列化的对象</param>  
        /// <param name="encoding">编码方式</param>  
        /// <returns>序列化产生的XML字符串</returns>  
        public string XmlSerialize(object obj, Encoding encoding)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlSerializeInternal(stream, obj, encoding);
                // The writer leaves the position at the end of the written data, so without this
                // rewind ReadToEnd would return an empty string.
                stream.Position = 0;
                using (StreamReader reader = new StreamReader(stream, encoding))
                {
                    return reader.ReadToEnd();
                }
            }
        }
         /// <summary>  
        /// 将一个对象按XML序列化的方式写入到一个文件  
        /// </summary>  
        /// <param name="obj">要序列化的对象</param>  
        /// <param name="path">保存文件路径</param>  
        /// <param name="encoding">编码方式</param>  
        public void XmlSerializeToFile(object obj, string path, Encoding encoding)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            // FileMode.Create truncates an existing file, so the file ends up holding only the new
            // XML.
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                XmlSerializeInternal(file, obj, encoding);
            }
        }
        /// <summary>  
        /// 将XML字符串反序列化为对象  
        /// </summary>  
        /// <typeparam name="T">声明对象的类型</typeparam>  
        /// <param name="str">包含对象的XML字符串</param>  
        /// <param name="encoding">编码方式</param>  
        /// <returns>反序列化得到的对象</returns>  
        public T XmlDeserialize<T>(string str, Encoding encoding)
        {
            if (string.IsNullOrEmpty(str))
            {
                throw new ArgumentNullException("s");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            // The string is turned back into bytes with the same encoding the reader then uses, so
            // the round trip keeps the characters as they were; ReadXmlElements passes
            // Encoding.Default here.
            using (MemoryStream ms = new MemoryStream(encoding.GetBytes(str)))
            {
                using (StreamReader sr = new StreamReader(ms, encoding))
                {
                    return (T)mySerializer.Deserialize(sr);
                }
            }
        }

        /// <summary>  
        /// 读入指定文件并反序列化为对象  
        /// </summary>  
        /// <typeparam name="T">声明对象的类型</typeparam>  
        /// <param name="path">文件路径</param>  
        /// <param name="encoding">编码方式</param>  
        /// <returns>反序列化得到的对象</returns>  
        public T XmlDeserializeFromFile<T>(string path, Encoding encoding)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            string xml = File.ReadAllText(path, encoding);
            return XmlDeserialize<T>(xml, encoding);
        }

        /// <summary>
        /// Returns null when the file does not exist, and otherwise the root element of a freshly
        /// loaded document; a malformed file makes Load throw out of this method.
        /// </summary>
        private XmlElement OpenXml(string xmlPath)
        {
            if (!File.Exists(xmlPath))
            {
                return null;
            }
            XmlDocument xm = new XmlDocument();
            xm.XmlResolver = null;
            xm.Load(xmlPath);
            XmlElement xe = xm.DocumentElement;
            return xe;
        }

        /// <summary>
        /// 根据节点名获取节点索引，第一节点为0，未找到时返回0
        /// </summary>
        /// <param name="xmlPath">xml文件路径</param>
        /// <param name="elName">节点名</param>
        /// <returns></returns>
        public int GetEleSub(string xmlPath, string elName)
        {
            // Returns the index of the last child whose name equals elName, or 0 when none does.
            XmlElement xe = OpenXml(xmlPath);
            int result = 0;
            for (int i = 0; i < xe.ChildNodes.Count; i++)
            {
                if (xe.ChildNodes[i].Name == elName)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据节点名获取节点索引，第一节点为0，未找到时返回0
        /// </summary>
        /// <param name="rootElem">根节点</param>
        /// <param name="elName">节点名</param>
        /// <returns></returns>
        private int GetEleSub(XmlElement rootElem, string elName)
        {
            int result = 0;
            for (int i = 0; i < rootElem.ChildNodes.Count; i++)
            {
                if (rootElem.ChildNodes[i].Name == elName)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// 读取节点列表，通过属性
        /// </summary>
        /// <param name="xmlPath">xml文件路径</param>
        /// <param name="parentName">父节点名</param>
        /// <param name="eleName">节点名</param>
        /// <param name="vName">节点属性</param>
        /// <returns>返回一个List集合类型</returns>
        public List<string> ReadXmlElements(string xmlPath, string parentName, string eleName, string vName)
        {
            List<string> list = new List<string>();
            XmlElement xe = OpenXml(xmlPath);
            if (xe == null)
            { return null; }
            // Only the first element named parentName is read, and its children are taken in
            // document order; GetAttribute yields an empty string for a child lacking vName.
            XmlNodeList nodeList = xe.GetElementsByTagName(parentName);//count==1
            foreach (XmlNode xn in nodeList[0].ChildNodes)
            {
                list.Add((xn as XmlElement).GetAttribute(vName));
            }
            return list;
        }

        /// <summary>
        /// 读取节点列表，整个节点
        /// </summary>
        /// <param name="xmlPath">xml文件路径</param>
        /// <param name="eleName">节点名</param>
        /// <returns></returns>
        public List<RDPClient> ReadXmlElements(string xmlPath, string eleName)
        {
            List<RDPClient> list = new List<RDPClient>();
            XmlElement xe = OpenXml(xmlPath);
            if (xe == null)
            { return null; }
            // Each child of the first eleName element is one serialized RDPClient, and its
            // OuterXml is deserialized on its own.
            XmlNodeList nodeList = xe.GetElementsByTagName(eleName);//count==1
            for (int i = 0; i < nodeList[0].ChildNodes.Count; i++)
            {
                RDPClient st = XmlDeserialize<RDPClient>(nodeList[0].ChildNodes[i].OuterXml, Encoding.Default);
                // The stored pass text is decrypted with DESCDecryp and a fixed key, so callers
                // always get the decrypted value in the returned list.
                st.pass = new RDPEncrypt().DESCDecryp(st.pass, "YOUR_DES_KEY_HERE");
                list.Add(st);
            }
            return list;
        }

        /// <summary>
        /// 获取特定节点的属性并判断是否存在
        /// </summary>
        /// <param name="xmlPath">XML路径</param>
        /// <param name="eleName">节点名</param>
        /// <param name="vName">属性值</param>
        /// <returns>true/false</returns>
        public bool ExistsXmlElements(string xmlPath, string eleName, string vName)
        {
            List<string> names = ReadXmlElements(xmlPath, "Servers", eleName, "Name");
            foreach (string name in names)
            {
                if (name == vName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 编辑已知节点的某属性值
        /// </summary>
        /// <param name="xmlPath">xml路径</param>
        /// <param name="parenName">父节点名</param>
        /// <param name="eleName">待编辑节点的Name属性</param>
        /// <returns>true/false</returns>
        public bool EditXmlElements(string xmlPath, string parenName, string eleName, string vName, string vValue)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Load is not guarded here, so a missing or malformed file throws out of this method
            // instead of returning false.
            doc.Load(xmlPath);
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                return false;
            }
            XmlNodeList nodeList = root.GetElementsByTagName(parenName);
            for (int i = 0; i < nodeList[0].ChildNodes.Count; i++)
            {
                XmlElement xe = (nodeList[0].ChildNodes[i]) as XmlElement;
                // Every child of the first parenName element whose Name attribute equals eleName
                // is visited, and within it every child named vName gets vValue as its text.
                if (xe.GetAttribute("Name") == eleName)
                {
                    foreach (XmlNode xmlNode in xe.ChildNodes)
                    {
                        if (xmlNode.Name == vName)
                        {
                            xmlNode.InnerText = vValue;
                        }
                    }
                }
            }
            // The file is saved and true returned even when no element matched, so true does not
            // show that a value changed.
            doc.Save(xmlPath);
            return true;
        }

        /// <summary>
        /// 根据节点名和属性值删除节点
        /// </summary>
        /// <param name="xmlPath">Xml路径</param>
        /// <param name="eleName">节点名</param>
        /// <param name="vName">属性</param>
        /// <returns>true/false</returns>
        public bool DelXmlElements(string xmlPath, string eleName, string vName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlPath);
            }
            catch
            {
                return false;
            }
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                return false;
            }
            XmlNodeList nodeList = root.GetElementsByTagName(eleName);
            // Returns false when the first eleName element has no children; with no such element
            // at all, nodeList[0] is null and this line throws.
            if (nodeList[0].ChildNodes.Count < 1)
            {
                return false;
            }
            // For Recent, vName is ignored and only the first child is removed; InfoXmlElemets
            // appends at the end, so the first child is the oldest entry.
            if (eleName == "Recent")//限制recent的数量
            {
                nodeList[0].RemoveChild(nodeList[0].ChildNodes[0]);
                doc.Save(xmlPath);
                return true;
            }
            for (int i = 0; i < nodeList[0].ChildNodes.Count; i++)
            {
                if ((nodeList[0].ChildNodes[i] as XmlElement).GetAttribute("Name") == vName)
                {
                    nodeList[0].RemoveChild(nodeList[0].ChildNodes[i]);
                    // RemoveChild shifts the later siblings down by one, so the index steps back
                    // to test the node that moved into slot i; for children A, B, A and vName A,
                    // both A entries are removed and B stays.
                    i--;
                }
            }
            doc.Save(xmlPath);
            return true;
        }

        /// <summary>
        /// 添加子节点，重新保存时由权限
        /// </summary>
        /// <param name="xmlPath">文件路径</param>
        /// <param name="eleName">父节点名</param>
        /// <param name="rdpc">RDPClient实例</param>
        /// <param name="resave">是否可以覆盖</param>
        /// <returns>为true时添加成功</returns>
        public bool InfoXmlElemets(string xmlPath, string eleName, RDPClient rdpc, bool resave = false)
        {
            try
            {
                // Creates the skeleton file when needed, so the Load below and the duplicate check
                // never meet a missing file.
                CreatXml(xmlPath);
                // The duplicate check applies only to Servers and compares rdpc.ip with existing
                // Name attributes, which this method itself sets to the ip; Recent always takes a
                // new entry.
                if ((eleName == "Servers") && !resave && (ExistsXmlElements(xmlPath, "RDPClient", rdpc.ip)))//已存在且权限不允许覆盖
                {
                    return false;
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlPath);
                XmlElement root = doc.DocumentElement;
                // With the skeleton file, Servers gives 0 and Recent gives 1; an eleName not found
                // also gives 0, so the entry then lands under the first child of the root.
                int eleSub = GetEleSub(root, eleName);//获取节点索引
                XmlElement pxml = doc.CreateElement("RDPClient");
                // Name carries the ip, which is the key ExistsXmlElements, EditXmlElements and
                // DelXmlElements match on.
                pxml.SetAttribute("Name", rdpc.ip);//设置父节点的name属性

                XmlElement cxml = doc.CreateElement("ip");
                cxml.InnerText = rdpc.ip;
                pxml.AppendChild(cxml);

                XmlElement cxml1 = doc.CreateElement("port");
                cxml1.InnerText = rdpc.port.ToString();
                pxml.AppendChild(cxml1);

                XmlElement cxml2 = doc.CreateElement("user");
                cxml2.InnerText = rdpc.user;
                pxml.AppendChild(cxml2);

                XmlElement cxml3 = doc.CreateElement("pass");
                // pass is written as received, and ReadXmlElements(path, eleName) passes this text
                // to DESCDecryp when loading.
                cxml3.InnerText = rdpc.pass;
                pxml.AppendChild(cxml3);

                XmlElement cxml4 = doc.CreateElement("width");
                cxml4.InnerText = rdpc.width.ToString();
                pxml.AppendChild(cxml4);

                XmlElement cxml5 = doc.CreateElement("hight");
                cxml5.InnerText = rdpc.hight.ToString();
                pxml.AppendChild(cxml5);

                XmlElement cxml6 = doc.CreateElement("sharDisk");
                // Booleans are lowered because bool.ToString gives True or False, while
                // XmlSerializer reads back only lower-case true and false (or 1 and 0).
                cxml6.InnerText = rdpc.sharDisk.ToString().ToLower();
                pxml.AppendChild(cxml6);

                XmlElement cxml7 = doc.CreateElement("ps");
                cxml7.InnerText = rdpc.ps;
                pxml.AppendChild(cxml7);

                XmlElement cxml8 = doc.CreateElement("status");
                cxml8.InnerText = rdpc.status.ToString().ToLower();
                pxml.AppendChild(cxml8);

                XmlElement cxml9 = doc.CreateElement("conntime");
                cxml9.InnerText = rdpc.conntime.ToString();
                pxml.AppendChild(cxml9);

                XmlElement cxml10 = doc.CreateElement("iscollect");
                cxml10.InnerText = rdpc.iscollect.ToString().ToLower();
                pxml.AppendChild(cxml10);

                XmlElement cxml11 = doc.CreateElement("sysType");
                cxml11.InnerText = rdpc.sysType.ToLower();
                pxml.AppendChild(cxml11);

                root.ChildNodes[eleSub].AppendChild(pxml);
                doc.Save(xmlPath);
                return true;
            }
            catch
            {

                return false;
            }
        }

        /// <summary>
        /// Writes a root with empty Servers and Recent children only when no file exists; an
        /// existing file is never touched, even if it lacks these children.
        /// </summary>
        private void CreatXml(string xmlPath)
        {
            if (!File.Exists(xmlPath))
            {
                string xmltemp = string.Format(@"<AlleTo><Servers></Servers><Recent></Recent></AlleTo>");
                File.WriteAllText(xmlPath, xmltemp);
            }
        }
    }
}
