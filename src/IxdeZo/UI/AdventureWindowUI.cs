// First-commit code opens this window (CastleWindowUI, the castle's btn_adventure) and no file held it: the
// adventure's waiting events (AdventureManager.CachedEventList), each opening its popup (a trader opens
// AdvBusinessPopup), and the hero's totems with a button per slot (AdvChangePetPopup); btn_totem opens
// AdvCheckTotemPopup.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Keeps the adventure window in step with AdventureManager and the current hero's totems.
    /// LoadContent finds the children that OnInitialize then wires up, so it has to run first. Each
    /// opening asks AdventureManager to refresh and then rebuilds both lists. Messages on the
    /// "Adventure" channel rebuild only the part they concern. Both lists are rebuilt by destroying
    /// the grid's children and cloning a template (EventItem, TotemRow) once per entry. Clicks only
    /// open windows, and changes come back to this window through those messages.
    /// </summary>
    public class AdventureWindowUI : MMUIBaseWindow
    {
        UILabel label_events;
        GameObject eventGrid;
        GameObject EventItem;
        GameObject totemGrid;
        GameObject TotemRow;
        GameObject btn_totem;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_events = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_events");
            eventGrid = MMUIHelper.FindDeepChild(gameObject, "eventGrid").gameObject;
            EventItem = MMUIHelper.FindDeepChild(gameObject, "EventItem").gameObject;
            totemGrid = MMUIHelper.FindDeepChild(gameObject, "totemGrid").gameObject;
            TotemRow = MMUIHelper.FindDeepChild(gameObject, "TotemRow").gameObject;
            btn_totem = MMUIHelper.FindDeepChild(gameObject, "btn_totem").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_totem).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("AdvCheckTotemPopup");
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                // Closing does not call CloseWindow on this window; it goes back by opening
                // CastleWindow.
                MMUIManager.Instance.OpenWindow("CastleWindow");
            };
        }

        public override void InitEventListener()
        {
            // RemoveEventListener takes off this same handler on the same channel, so the two have
            // to stay paired.
            MessageManager.Instance.AddListener(EventHandler, "Adventure");
        }

        public override void RemoveEventListener()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Adventure");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Asks AdventureManager to refresh, then draws both lists from what it holds at that
            // moment.
            AdventureManager.Instance.RefreshData();
            RefreshEvents();
            RefreshTotems();
        }

        /// <summary>
        /// "NextEvent" (a trader event done, more waiting) opens the next event's popup.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (key == "RefreshCachedEvents")
            {
                RefreshEvents();
            }
            else if (key == "NextEvent")
            {
                RefreshEvents();
                // The list is rebuilt first, then the popup of the event at the head of
                // CachedEventList opens, so that list must hold at least one event when this
                // message comes.
                OpenEvent(AdventureManager.Instance.CachedEventList[0]);
            }
            else if (key == "ChangeTotemPet")
            {
                RefreshTotems();
            }
        }

        void OpenEvent(CachedAdvEvent advEvent)
        {
            // Only "Business" events have a popup; opening an event of any other type does
            // nothing.
            if (advEvent.EventType == "Business")
            {
                MMUIManager.Instance.OpenWindow("AdvBusinessPopup", MMUIHelper.Hash(new object[] { "CachedEvent", advEvent }));
            }
        }

        void RefreshEvents()
        {
            List<CachedAdvEvent> events = AdventureManager.Instance.CachedEventList;
            // The event count fills the localized text, e.g. three waiting events pass "3" to
            // LOCAL_ADV_EVENTS.
            label_events.text = LocalizationHelper.FormatString("LOCAL_ADV_EVENTS", events.Count.ToString());
            // Old rows are destroyed before cloning, so each refresh starts from an empty grid
            // rather than adding to the last one.
            MMUIHelper.DestroyAllChildren(eventGrid.transform);
            foreach (CachedAdvEvent advEvent in events)
            {
                // Each click handler captures its own event, so a row opens the event it shows.
                CachedAdvEvent thisEvent = advEvent;
                GameObject item = Object.Instantiate(EventItem);
                item.name = "event_" + advEvent.Id;
                item.transform.parent = eventGrid.transform;
                item.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_name").text = LocalizationHelper.FormatString("LOCAL_ADV_EVENT_" + advEvent.EventType);
                UIEventListener.Get(MMUIHelper.FindDeepChild(item, "btn_event").gameObject).onClick = (GameObject button) =>
                {
                    OpenEvent(thisEvent);
                };
            }
            // UIGrid lays out the new children only after Reposition, once all rows are added.
            eventGrid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// A row per totem, and in it a button per slot with the pet in it.
        /// </summary>
        void RefreshTotems()
        {
            // As with events, the rows are cleared first so totems are never listed twice.
            MMUIHelper.DestroyAllChildren(totemGrid.transform);
            foreach (TotemInfo totem in User.Me.CurHero.MyTotemInfo)
            {
                TotemInfo thisTotem = totem;
                GameObject row = Object.Instantiate(TotemRow);
                row.name = "totem_" + totem.Id;
                row.transform.parent = totemGrid.transform;
                row.SetActive(true);
                MMUIHelper.FindDeepChild<UILabel>(row, "label_name").text = totem.LocalName;
                // The btn_slot inside the cloned row serves as the slot template. Each slot gets
                // its own copy parented to the row, e.g. a totem with slots 1 and 2 yields
                // btn_slot1 and btn_slot2.
                GameObject slotItem = MMUIHelper.FindDeepChild(row, "btn_slot").gameObject;
                foreach (KeyValuePair<int, PetInfo> slot in totem.InsidePetList)
                {
                    // The slot key is copied into a per-slot local so each button's handler sends
                    // its own slot to AdvChangePetPopup.
                    int slotId = slot.Key;
                    GameObject btn = Object.Instantiate(slotItem);
                    btn.name = "btn_slot" + slotId;
                    btn.transform.parent = row.transform;
                    btn.SetActive(true);
                    // An empty slot (null pet) shows the localized empty text instead of a pet
                    // name.
                    MMUIHelper.FindDeepChild<UILabel>(btn, "label").text = slot.Value == null ? LocalizationHelper.FormatString("LOCAL_ADV_SLOT_EMPTY") : slot.Value.LocalName;
                    UIEventListener.Get(btn).onClick = (GameObject button) =>
                    {
                        MMUIManager.Instance.OpenWindow("AdvChangePetPopup", MMUIHelper.Hash(new object[] { "TotemData", thisTotem, "Slot", slotId }));
                    };
                }
                // The template is hidden once its copies exist, so only the per-slot buttons show;
                // a totem with no slots shows no button.
                slotItem.SetActive(false);
            }
        }
    }
}
