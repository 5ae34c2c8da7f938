using System.Collections.Generic;
using cfg.Active;

namespace cfg
{
    /// <summary>
    /// The config tables, read from one JSON data file by ConfigManager.
    /// </summary>
    public class Tables
    {
        public TbApexBaseConfig TbApexBaseConfig;
        public TbItemConfig TbItemConfig;
        public List<ApexShopConfig> ApexShopConfig;
        public List<CivilianShopConfig> CivilianShopConfig;
        public List<EasterEggShopConfig> EasterEggShopConfig;
    }

    public class TbApexBaseConfig
    {
        public int CoinId;
    }

    public class TbItemConfig
    {
        public Dictionary<int, ItemConfig> DataMap;
    }

    public class ItemConfig
    {
        public string Name;
    }

    /// <summary>
    /// A goods or price entry: an item id and its count.
    /// </summary>
    public class ItemCount
    {
        public int Id;
        public int Count;
    }
}

namespace cfg.Active
{
    public class ApexShopConfig
    {
        public List<ItemCount> Goods;
        public int Price;
        public int Limit;
    }

    public class CivilianShopConfig
    {
        public List<ItemCount> Goods;
        public int Price;
        public int Limit;
    }

    public class EasterEggShopConfig
    {
        public List<ItemCount> Items;
        public List<ItemCount> Price;
        public int Limit;
    }
}
