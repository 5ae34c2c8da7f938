/*
 * Lists each shop's entries straight from the loaded config tables, read on every access, so
 * ConfigManager.Load must run first.
 */
using System.Collections.Generic;
using cfg.Active;

namespace Hotfix
{
    public class ShopManager
    {
        public List<ApexShopConfig> PVPSkyShopConfig => Manager<ConfigManager>.Instance.Tables.ApexShopConfig;
        public List<CivilianShopConfig> CivilianShopConfig => Manager<ConfigManager>.Instance.Tables.CivilianShopConfig;
        public List<EasterEggShopConfig> EggShopConfig => Manager<ConfigManager>.Instance.Tables.EasterEggShopConfig;
    }
}
