using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Common base for anything a Sequence places on its timeline.
    /// </summary>
    public abstract class ABSSequentiable
    {
        internal TweenType tweenType;
        internal float sequencedPosition; // Position inside the Sequence (loop cycles included)
        internal float sequencedEndPosition; // Same as sequencedPosition + full duration (loop cycles included)
        internal TweenCallback onStart;
    }
}
