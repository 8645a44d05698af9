/*
 * Provides a string-keyed publish/subscribe hub: listeners register under an event type, and
 * CastEvent calls each listener of that type with a key name and a Hashtable payload. The
 * overloads differ only in how that Hashtable is built. A type's list is created on the first
 * AddListener and is never deleted, even when it becomes empty.
 */
using IxdeZo.Utils;
using FensaVel.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
	[LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
    public class MessageManager : Singleton<MessageManager>
    {
        /// <summary>
        /// Maps an event type to its listeners in registration order; it is public, so outside code
        /// can change it directly.
        /// </summary>
        public Dictionary<string, List<MessageDelegate>> BindingList;

        public MessageManager()
            : base()
        {
            this.BindingList = new Dictionary<string, List<MessageDelegate>>();
        }

        public void AddListener(MessageDelegate newListener, string type = "default")
        {
            if (!BindingList.ContainsKey(type))
            {
                BindingList.Add(type, new List<MessageDelegate>());
            }
            this.AddToList(BindingList[type], newListener);
        }

        public void RemoveListener(MessageDelegate listener, string type = "default")
        {
            if (BindingList.ContainsKey(type))
            {
                this.RemoveFromList(BindingList[type], listener);
            }
        }

        public void CastEvent(string type, string keyName, Hashtable hash)
        {
            // Casting a type that never had a listener logs an error and does nothing, while a
            // type whose list was emptied is silent.
            if (!BindingList.ContainsKey(type))
            {
                Debug.LogError("no listener for type : " + type);
                return;
            }
            List<MessageDelegate> list = BindingList[type];
            // Count is read on every pass, so listeners added during dispatch are called in the
            // same dispatch; each listener is called at most once per dispatch.
            HashSet<MessageDelegate> called = new HashSet<MessageDelegate>();
            for (int i = 0; i < list.Count; i++)
            {
                MessageDelegate current = list[i];
                if (!called.Add(current))
                {
                    continue;
                }
                current(keyName, hash);
                // Finds the just-called listener again because it may have changed the list. If it
                // removed itself, i becomes -1 and the scan restarts at 0. For example, with
                // [A,B,C], A removing itself moves B to index 0, so B is still reached, and
                // entries already called are skipped by the set.
                int at = list.IndexOf(current);
                i = at >= 0 ? at : -1;
            }
        }

        public void CastEvent(string type, string keyName)
        {
            Hashtable hash = MMUIHelper.Hash("oldValue", null, "newValue", null);
            CastEvent(type, keyName, hash);
        }

        public void CastEvent(string type, object oldValue, object newValue, string keyName)
        {
            Hashtable hash = MMUIHelper.Hash("oldValue", oldValue, "newValue", newValue);
            CastEvent(type, keyName, hash);
        }

        void AddToList(List<MessageDelegate> list, MessageDelegate newDelegate)
        {
            // Null and duplicate delegates are ignored, so adding the same delegate twice still
            // calls it once per dispatch.
            if (!list.Contains(newDelegate) && newDelegate != null)
            {
                list.Add(newDelegate);
            }
        }

        void RemoveFromList(List<MessageDelegate> list, MessageDelegate existedDelegate)
        {
            if (list.Contains(existedDelegate))
            {
                list.Remove(existedDelegate);
            }
        }
    }
}
