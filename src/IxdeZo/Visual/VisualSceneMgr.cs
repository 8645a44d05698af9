// The look of the stage: picks one of the scene decors at random for each new stage.
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Visual
{
    public class VisualSceneMgr : IxdeZo.Utils.Singleton<VisualSceneMgr>
    {
        private const int SceneCount = 4;

        private readonly List<string> sceneNames = new List<string>();

        /// <summary>
        /// The decor shown now.
        /// </summary>
        public string CurrentScene { get; private set; }

        public void Init()
        {
            sceneNames.Clear();
            for (int i = 1; i <= SceneCount; i++)
            {
                sceneNames.Add("Scene_" + i);
            }
        }

        /// <summary>
        /// Shows a decor other than the current one.
        /// </summary>
        public void RandomVisualScene()
        {
            if (sceneNames.Count == 0)
            {
                Init();
            }
            List<string> others = sceneNames.FindAll(s => s != CurrentScene);
            CurrentScene = others[Random.Range(0, others.Count)];
        }
    }
}
