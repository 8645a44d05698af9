// The game's seconds counter (guild war phase timer, chat heartbeat and resend timers), ticked every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FensaVel.Helper
{
    public class TimeCounter
    {
        /// <summary>
        /// Counts in seconds from a value set with SetValue. It ticks only between Start and Stop,
        /// and calls each of its events once when that event's value is reached.
        /// </summary>
        private class CounterEvent
        {
            public float TriggerValue;
            public Action Callback;
            public bool StopCounter;
            public bool Fired;
        }

        /// <summary>
        /// One hidden object, made on the first NewCounter and kept across scene loads, ticks every
        /// running counter with the frame's delta time.
        /// </summary>
        private class CounterDriver : MonoBehaviour
        {
            private void Update()
            {
                // Copied first: a callback may create or stop counters while they tick.
                List<TimeCounter> running = new List<TimeCounter>(activeCounters);
                foreach (TimeCounter counter in running)
                {
                    counter.Tick(Time.deltaTime);
                }
            }
        }

        /// <summary>
        /// Shared by all counters: Start adds a counter to it and Stop removes it.
        /// </summary>
        private static readonly List<TimeCounter> activeCounters = new List<TimeCounter>();
        private static CounterDriver driver;

        private readonly CounterTypeEnum counterType;
        private readonly List<CounterEvent> events = new List<CounterEvent>();
        private Action updateEvent;
        private bool isRunning;

        /// <summary>
        /// Seconds left (Down) or passed (Up).
        /// </summary>
        public double CurValue { get; private set; }

        private TimeCounter(CounterTypeEnum type)
        {
            counterType = type;
        }

        /// <summary>
        /// The only way to make a counter; a new counter stays idle until Start.
        /// </summary>
        public static TimeCounter NewCounter(CounterTypeEnum type)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("TimeCounter");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<CounterDriver>();
            }
            return new TimeCounter(type);
        }

        public void ClearEventList()
        {
            events.Clear();
        }

        /// <summary>
        /// Calls the action once when the counter reaches the value; stopCounter also stops the
        /// counter then. Setting the value back past it arms the event again.
        /// </summary>
        public void AddCounterEvent(float value, Action action, bool stopCounter)
        {
            events.Add(new CounterEvent { TriggerValue = value, Callback = action, StopCounter = stopCounter });
        }

        /// <summary>
        /// Called on every frame the counter runs.
        /// </summary>
        public void SetUpdateEvent(Action action)
        {
            updateEvent = action;
        }

        /// <summary>
        /// Re-arms the events. For example, on a Down counter set to 3, an event at 5 counts as
        /// fired and stays silent, while after setting 10 it fires again on the way down.
        /// </summary>
        public void SetValue(double value)
        {
            CurValue = value;
            foreach (CounterEvent e in events)
            {
                e.Fired = Reached(e);
            }
        }

        public void Start()
        {
            // The guard keeps a counter from being listed twice, which would tick it twice a
            // frame.
            if (!isRunning)
            {
                isRunning = true;
                activeCounters.Add(this);
            }
        }

        public void Stop()
        {
            isRunning = false;
            activeCounters.Remove(this);
        }

        private bool Reached(CounterEvent e)
        {
            return counterType == CounterTypeEnum.Down ? CurValue <= e.TriggerValue : CurValue >= e.TriggerValue;
        }

        private void Tick(float deltaTime)
        {
            if (!isRunning)
            {
                return;
            }
            if (counterType == CounterTypeEnum.Down)
            {
                // Clamped so a Down counter stops at 0, never below. For example, 0.01 minus 0.016
                // gives 0, which still reaches an event at 0.
                CurValue = Math.Max(0.0, CurValue - deltaTime);
            }
            else
            {
                CurValue += deltaTime;
            }
            if (updateEvent != null)
            {
                updateEvent();
            }
            // The copy lets a callback add or clear events. Events reached in the same tick still
            // fire after Stop.
            foreach (CounterEvent e in new List<CounterEvent>(events))
            {
                if (!e.Fired && Reached(e))
                {
                    // Fired and Stop are set before the callback, so the callback may restart the
                    // counter or call SetValue.
                    e.Fired = true;
                    if (e.StopCounter)
                    {
                        Stop();
                    }
                    e.Callback();
                }
            }
        }
    }
}
