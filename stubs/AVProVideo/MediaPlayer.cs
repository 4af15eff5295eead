// Stand-in for AVPro Video's MediaPlayer and its control/info interfaces. Nothing is decoded or shown:
// the player keeps its state (path, playing, volume, a playback clock advanced by Time.deltaTime while
// playing) and raises its events from Update as the plugin does: ReadyToPlay after a video is opened,
// Started when playback first starts, FinishedPlaying when the clock reaches the clip's end, Closing on
// CloseVideo, and Error: LoadFailed when a local file does not exist, DecodeFailed when it holds no
// movie header. The duration is read from the file's movie header (MovieHeader); a URL's reads 0 and
// never finishes.
using System;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None = 0, LoadFailed = 100, DecodeFailed = 200 }

    public interface IMediaControl
    {
        void SetVolume(float volume);
        bool IsPlaying();
        float GetCurrentTimeMs();
        void Seek(float timeMs);
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        MediaPlayerEvent events;
        [NonSerialized] Playback playback;

        /// <summary>Null until the player is set up (in Awake), as in the plugin.</summary>
        public IMediaControl Control => playback;
        public IMediaInfo Info => playback;
        public MediaPlayerEvent Events => events ??= new MediaPlayerEvent();

        void Awake() => playback ??= new Playback();

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            Awake();
            playback.Open(path, autoPlay);
            return true;
        }

        public void Play()
        {
            if (playback != null && playback.path != null) playback.playRequested = true;
        }

        public void Pause()
        {
            if (playback == null) return;
            playback.playRequested = false;
            playback.playing = false;
        }

        public void CloseVideo()
        {
            if (playback == null || playback.path == null) return;
            playback.Close();
            Raise(MediaPlayerEvent.EventType.Closing, ErrorCode.None);
        }

        void Update()
        {
            var p = playback;
            if (p == null || p.path == null) return;
            if (!p.ready)
            {
                if (!p.IsUrl && !File.Exists(p.path))
                {
                    p.Close();
                    Raise(MediaPlayerEvent.EventType.Error, ErrorCode.LoadFailed);
                    return;
                }
                if (!p.IsUrl && (p.durationMs = MovieHeader.DurationMs(p.path)) < 0)
                {
                    p.Close();
                    Raise(MediaPlayerEvent.EventType.Error, ErrorCode.DecodeFailed);
                    return;
                }
                p.ready = true;
                Raise(MediaPlayerEvent.EventType.ReadyToPlay, ErrorCode.None);
            }
            if (p.playing)
            {
                p.timeMs += Time.deltaTime * 1000f;
                if (p.durationMs > 0 && p.timeMs >= p.durationMs)
                {
                    p.timeMs = p.durationMs;
                    p.playing = p.playRequested = false;
                    Raise(MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
                }
            }
            else if (p.playRequested)
            {
                p.playing = true;
                if (!p.started)
                {
                    p.started = true;
                    Raise(MediaPlayerEvent.EventType.Started, ErrorCode.None);
                }
            }
        }

        void Raise(MediaPlayerEvent.EventType type, ErrorCode error) => events?.Invoke(this, type, error);

        /// <summary>The state of the opened video.</summary>
        sealed class Playback : IMediaControl, IMediaInfo
        {
            internal string path;
            internal bool ready, started, playing, playRequested;
            internal float timeMs, durationMs;
            float volume = 1f;

            internal bool IsUrl => path.Contains("://");

            internal void Open(string p, bool autoPlay)
            {
                Close();
                path = p;
                playRequested = autoPlay;
            }

            internal void Close()
            {
                path = null;
                ready = started = playing = playRequested = false;
                timeMs = durationMs = 0f;
            }

            public void SetVolume(float v) => volume = Mathf.Clamp01(v);
            public bool IsPlaying() => playing;
            public float GetCurrentTimeMs() => timeMs;
            public void Seek(float ms) { if (path != null) timeMs = Math.Clamp(ms, 0f, durationMs > 0 ? durationMs : float.MaxValue); }
            public float GetDurationMs() => durationMs;
        }
    }
}
