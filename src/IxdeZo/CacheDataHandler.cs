/*
 * Throttles a server event: callers push JSON payloads onto a stack, and after Init a repeating
 * timer sends only the newest one under EventName and discards the rest. Nothing is sent while the
 * game has not started or is blocked.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace IxdeZo
{
    public class CacheDataHandler : MonoBehaviour
    {
        public Stack<JsonData> CachedDatas = new Stack<JsonData>();
        public string EventName;
        private bool isInit;
        private float invokeTime;
        private JsonData nextDataToSend;

        public void Init(string eventName, float invokeDeltaTime)
        {
            EventName = eventName;
            isInit = true;
            invokeTime = invokeDeltaTime;
            // The first send runs 1 second after Init, then every invokeDeltaTime seconds.
            InvokeRepeating("SendData", 1F, invokeTime);
        }

        public void CacheData(JsonData data)
        {
            CachedDatas.Push(data);
        }

        public void ClearCachedData()
        {
            CachedDatas.Clear();
            
        }

        void Awake()
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }

        void SendData()
        {
            if (!GameManager.IsGameStart || GameManager.BlockGame)
            {
                // Clearing here leaves nothing to send.
                ClearCachedData();
            }

            // handle cached datas
            if (CachedDatas.Count > 0)
            {
                nextDataToSend = CachedDatas.Pop();
                MonoSingleton<ServerManager>.Instance.SendImmediately(EventName, nextDataToSend);
                // Older entries are dropped, so after pushes A, B, C only C is sent.
                ClearCachedData();
            }
        }

        public void ImmediatelySendData()
        {
            SendData();
        }
    }
}
