/*
 * Supplies the fixed screen-size choices, in the order they are offered.
 */
using System.Collections.Generic;

namespace AlleTo.dal
{
    class MyScreeModes
    {
        /// <summary>
        /// 屏幕占比选项，与SetRDPMsg.GetSense识别的文字一致，第三项为推荐
        /// </summary>
        public List<string> LoadScreenModes()
        {
            return new List<string> { "100%", "80%", "70%(推荐)", "50%" };
        }
    }
}
