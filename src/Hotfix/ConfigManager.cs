/*
 * Loads every config table from one JSON asset into Tables and hands the tables out; Load must run
 * first, or each getter throws on a null Tables.
 */
using cfg;
using Newtonsoft.Json;
using UnityEditor;
using UnityEngine;

namespace Hotfix
{
    public class ConfigManager
    {
        public const string RESPATH = "assets/config/tables.json";
        public Tables Tables;

        public void Load()
        {
            Tables = JsonConvert.DeserializeObject<Tables>(AssetDatabase.LoadAssetAtPath<TextAsset>(RESPATH).text);
        }

        public TbApexBaseConfig GetTbApexBaseConfig()
        {
            return Tables.TbApexBaseConfig;
        }

        public TbItemConfig GetTbItemConfig()
        {
            return Tables.TbItemConfig;
        }
    }
}
