// A pool of stage objects of one kind (effects, bullets): its models load from Resources on first use, so the stage load step only has to report done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Misc
{
    public class GameObjectLib<T> : MonoSingleton<T> where T : MonoBehaviour
    {
        /// <summary>
        /// The load step of the stage: reports 1 on the next frame.
        /// </summary>
        public void Init(Action<float> onProgress)
        {
            StartCoroutine(LoadRoutine(onProgress));
        }

        private IEnumerator LoadRoutine(Action<float> onProgress)
        {
            yield return null;
            onProgress(1f);
        }
    }
}
