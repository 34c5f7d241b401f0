/*
 * Writes every embedded resource whose name ends in ".dll" into the application base directory.
 */
using System;
using System.IO;
using System.Reflection;

namespace AlleTo.dal
{
    class CheckResource
    {
        /// <summary>
        /// CopySelf只复制exe，这里把嵌入exe的依赖DLL写到程序目录下，已存在的不覆盖
        /// </summary>
        public void Check()
        {
            Assembly self = Assembly.GetExecutingAssembly();
            foreach (string name in self.GetManifestResourceNames())
            {
                // The full manifest resource name becomes the file name.
                string file = AppDomain.CurrentDomain.BaseDirectory + name;
                // A file that already exists is never replaced, even if its content differs.
                if (!name.EndsWith(".dll") || File.Exists(file))
                {
                    continue;
                }
                using (Stream res = self.GetManifestResourceStream(name))
                using (FileStream fs = File.Create(file))
                {
                    res.CopyTo(fs);
                }
            }
        }
    }
}
