// Stand-in for the GAF animation player (GAF.Core, GAFInternal.Core): a baked clip plays named
// sequences. With no art, a sequence lasts a fixed time; a Once clip then stops and raises
// on_stop_play, a Loop clip raises it at the end of each pass. Not GAF's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
    public enum GAFWrapMode { Once, Loop }

    public interface IGAFBaseClip
    {
        string sequenceIndexToName(uint index);
        uint getCurrentSequenceIndex();
    }

    public interface IGAFMovieClip : IGAFBaseClip
    {
        void setSequence(string sequenceName, bool playImmediately = false);
        void play();
        void stop();
        bool isPlaying();
    }

    public class GAFAnimationPlayerSettings
    {
        public GAFWrapMode wrapMode = GAFWrapMode.Loop;
        public uint targetFPS = 30;
    }
}

namespace GAF.Core
{
    using GAFInternal.Core;

    public class GAFBakedMovieClip : MonoBehaviour, IGAFMovieClip
    {
        public const float SequenceSeconds = 1f;
        public event Action<IGAFMovieClip> on_stop_play;
        public GAFAnimationPlayerSettings settings = new GAFAnimationPlayerSettings();
        readonly List<string> mSequences = new List<string> { "Default" };
        uint mCurrent;
        bool mPlaying;
        float mElapsed;

        public string sequenceIndexToName(uint index) => index < mSequences.Count ? mSequences[(int)index] : null;
        public uint getCurrentSequenceIndex() => mCurrent;

        public void setSequence(string sequenceName, bool playImmediately = false)
        {
            int index = mSequences.IndexOf(sequenceName);
            if (index < 0) { mSequences.Add(sequenceName); index = mSequences.Count - 1; }
            mCurrent = (uint)index;
            mElapsed = 0;
            mPlaying = playImmediately;
        }
        public void play() => mPlaying = true;
        public void stop() { mPlaying = false; mElapsed = 0; }
        public bool isPlaying() => mPlaying;

        void Update()
        {
            if (!mPlaying) return;
            mElapsed += Time.deltaTime;
            if (mElapsed < SequenceSeconds) return;
            if (settings.wrapMode == GAFWrapMode.Once) mPlaying = false;
            mElapsed = 0;
            on_stop_play?.Invoke(this);
        }
    }
}

namespace GAF.Assets { public class GAFAsset { } }
namespace GAF.Events { public class GAFEventStandIn { } }
namespace GAF { public class GAFStandIn { } }
