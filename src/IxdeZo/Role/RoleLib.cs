// The role models: loads them from Resources "Role/<name>" once and hands out a copy per role (a bare object when a model is missing).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Role
{
    public class RoleLib : MonoSingleton<RoleLib>
    {
        private readonly Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

        /// <summary>
        /// Loads the player's own hero model ahead of the stage and reports 1 when done.
        /// </summary>
        public void Init(Action<float> onProgress)
        {
            StartCoroutine(LoadRoutine(onProgress));
        }

        private IEnumerator LoadRoutine(Action<float> onProgress)
        {
            if (User.Me.CurHero != null)
            {
                Load(User.Me.CurHero.RoleName);
            }
            yield return null;
            onProgress(1f);
        }

        public void PreLoad(IRoleBehaviorData data)
        {
            Load(data.RoleName);
        }

        public GameObject CreateModel(string name)
        {
            GameObject model = Load(name);
            GameObject instance = model != null ? (GameObject)Instantiate(model) : new GameObject(name);
            instance.name = name;
            instance.SetActive(true);
            return instance;
        }

        private GameObject Load(string name)
        {
            GameObject model;
            if (!models.TryGetValue(name, out model))
            {
                model = Resources.Load<GameObject>("Role/" + name);
                models[name] = model;
            }
            return model;
        }
    }
}
