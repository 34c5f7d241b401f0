using System;
using System.Net;
using System.Net.Sockets;

namespace AlleTo.dal
{
    class TestNet
    {
        /// <summary>
        ///测试当前服务器
        /// </summary>
        /// <param name="serverIp">服务器IP</param>
        /// <param name="serverPort">服务器端口</param>
        /// <returns></returns>
        public bool TestServer(string serverIp, int serverPort)
        {
            // Any ":port" is removed from the address. The port always comes from the serverPort
            // argument.
            IPAddress server = IPAddress.Parse(serverIp.Split(':')[0]);
            var serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                SendTimeout = 5000
            };
            try
            {
                serverSocket.Connect(new IPEndPoint(server, serverPort));
                serverSocket.Disconnect(true);
            }
            catch
            {
                return false;
            }
            finally
            {
                serverSocket.Close();
            }
            return true;
        }
    }
}
