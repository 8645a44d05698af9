/*
 * Returns a new clone of a hero display prefab, which comes from _cachedHeroModels when that
 * dictionary has the hero type and otherwise is loaded from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using IxdeZo.Data;


namespace IxdeZo.UI
{
    /// <summary>
    /// 负责二维模型展示，需要用到的模型都生成到场景中然后统一管理
    /// </summary>
    public class ModelShowHelper
    {
        static Dictionary<HeroType, GameObject> _cachedHeroModels = new Dictionary<HeroType, GameObject>();
        public static GameObject CreateHeroShowModel(HeroType h_type)
        {
            GameObject model;
            if (_cachedHeroModels.ContainsKey(h_type))
            {
                model = _cachedHeroModels[h_type];
            }
            else
            {
                // The path uses the enum's integer value, so a type equal to 3 loads
                // RoleShowModel/Hero_3.
                string build_path = "RoleShowModel/Hero_" + (int)h_type;
                model = Resources.Load<GameObject>(build_path);
            }
            return Object.Instantiate(model) as GameObject;
        }
    }
}
