using XLua;

namespace FenviRenV2.Data
{
    /// <summary>
    /// regionParentId links a level to its parent, forming a tree.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [System.Serializable]
    public class RegionInfo
    {
        public string regionCode;      //行政区划代码
        public int regionId;          //行政区划 Id
        public int regionLevel;       //1-省 2-市 3-区/县
        public string regionName;      //行政区划名称
        public int regionParentId;     //父级行政区划
    }
}
