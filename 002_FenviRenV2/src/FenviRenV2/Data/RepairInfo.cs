/*
 * Lists files to fetch again as paths relative to rootUrl; the list starts empty, not null.
 */
using System.Collections.Generic;
using XLua;

namespace FenviRenV2.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    public class RepairInfo
    {
        public string rootUrl;                  //资源文件根目录
        public List<string> fileList = new List<string>();            //需要更新的文件列表，相对于根目录的相对路径
    }
}
