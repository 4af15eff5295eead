// Stand-in for AVPro Video's MediaPlayerEvent: the event that MediaPlayer raises with (player, event
// type, error code), with UnityEvent's AddListener/RemoveListener/RemoveAllListeners/Invoke. (The Unity
// stand-in has no three-argument UnityEvent, so the listener list is kept here.)
using System;
using System.Collections.Generic;

namespace RenderHeads.Media.AVProVideo
{
    [Serializable]
    public class MediaPlayerEvent
    {
        public enum EventType { ReadyToPlay, Started, FinishedPlaying, Closing, Error }

        [NonSerialized] readonly List<Action<MediaPlayer, EventType, ErrorCode>> calls = new List<Action<MediaPlayer, EventType, ErrorCode>>();

        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { if (call != null) calls.Add(call); }
        public void RemoveListener(Action<MediaPlayer, EventType, ErrorCode> call) => calls.RemoveAll(c => c.Equals(call));
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(MediaPlayer player, EventType type, ErrorCode error)
        {
            foreach (var call in calls.ToArray()) call(player, type, error);
        }
    }
}
