/*
 * Reads and writes values under HKEY_CURRENT_USER, opening and disposing a key on each call.
 */
using Microsoft.Win32;

namespace AlleTo.dal
{
    class Com
    {
        /// <summary>
        /// 读取HKEY_CURRENT_USER下的注册表值，不存在时返回null
        /// </summary>
        public object getRegKey(string path, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                // OpenSubKey gives null for a missing path, and GetValue gives null for a missing
                // name.
                return key == null ? null : key.GetValue(name);
            }
        }

        /// <summary>
        /// 写入HKEY_CURRENT_USER下的注册表值
        /// </summary>
        public void setRegKey(string path, string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }
    }
}
