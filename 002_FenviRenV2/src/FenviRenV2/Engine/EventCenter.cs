/*
 * Queues events raised with Broadcast and delivers them to registered callbacks from Update, one
 * event per frame, so callbacks run on the frame loop rather than inside Broadcast. Events of a
 * type that was never registered are dropped. The listener table is static, while the two queues
 * belong to the instance and stay in step by being filled and emptied together. Every method
 * swallows its exceptions.
 */
using FenviRenV2.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenviRenV2.Engine
{
    public class EventCenter : MonoSingleton<EventCenter>
    {
        public static Dictionary<EventType, Action<ErrorCode>> m_EventDict = new Dictionary<EventType, Action<ErrorCode>>();
        private Queue<EventType> m_EventQueue = new Queue<EventType>();
        private Queue<ErrorCode> m_DataQueue = new Queue<ErrorCode>();

        public void AddListener(EventType eventType, Action<ErrorCode> callback)
        {
            try
            {
                //绑定
                if (!m_EventDict.ContainsKey(eventType))
                {
                    m_EventDict.Add(eventType, null);
                }
                // Adding to a null entry yields the callback itself. The same callback added twice
                // runs twice.
                m_EventDict[eventType] += callback;
            }
            catch (Exception)
            {
            }

        }

        public void RemoveListener(EventType eventType, Action<ErrorCode> callback)
        {
            try
            {
                //监听序列中是否包含该事件
                if (!m_EventDict.ContainsKey(eventType))
                {
                    return;
                }
                else if ((m_EventDict[eventType]) == null)
                {
                    return;
                }
                // Removing the last callback leaves the key with a null value, which Broadcast
                // still accepts.
                m_EventDict[eventType] = (m_EventDict[eventType] - callback);
            }
            catch (Exception)
            {
            }

        }

        public void Broadcast(EventType eventType, ErrorCode data)
        {
            try
            {
                //如果未找到，返回
                if (!m_EventDict.ContainsKey(eventType))
                {
                    return;
                }

                m_EventQueue.Enqueue(eventType);
                m_DataQueue.Enqueue(data);
            }
            catch (Exception)
            {
            }

        }

        private void Update()
        {
            try
            {
                if (m_EventQueue.Count > 0)
                {
                    EventType eventType = m_EventQueue.Dequeue();
                    ErrorCode data = m_DataQueue.Dequeue();
                    // Example: three broadcasts in one frame reach listeners over the next three
                    // frames. An exception from a callback is swallowed after the event has been
                    // dequeued, so that event is not delivered again.
                    m_EventDict[eventType]?.Invoke(data);

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
