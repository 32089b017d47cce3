// Working replacement for the custom avatar animation library (namespace CustomAvatarAnimation), which no
// registry serves. CustomAvatarAnimationData is the content type of a recorded move (built from XML);
// CustomAvatarAnimationPlayer plays one: it keeps time like an avatar preset and poses each bone with
// its latest keyframe up to the current position. Expression keyframes are carried, not rendered.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Avatar;

namespace CustomAvatarAnimation
{
    /// <summary>One bone's transform from a point in the move on.</summary>
    public class Keyframe
    {
        public int Bone { get; set; }
        public TimeSpan Time { get; set; }
        public Matrix Transform { get; set; }
    }

    /// <summary>A facial expression from a point in the move on.</summary>
    public class ExpressionKeyframe
    {
        public TimeSpan Time { get; set; }
    }

    public class CustomAvatarAnimationData
    {
        public string Name { get; set; }
        public TimeSpan Length { get; set; }
        public List<Keyframe> Keyframes { get; set; }
        public List<ExpressionKeyframe> ExpressionKeyframes { get; set; }
    }

    public class CustomAvatarAnimationPlayer
    {
        private readonly List<Keyframe> keyframes;
        private readonly List<ExpressionKeyframe> expressionKeyframes;
        private readonly Matrix[] boneTransforms = new Matrix[AvatarRenderer.BoneCount];
        private TimeSpan currentPosition;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes,
            IList<ExpressionKeyframe> expressionKeyframes)
        {
            Length = length;
            this.keyframes = new List<Keyframe>(keyframes);
            this.keyframes.Sort((a, b) => a.Time.CompareTo(b.Time));
            this.expressionKeyframes = new List<ExpressionKeyframe>(expressionKeyframes);
            CurrentPosition = TimeSpan.Zero;
        }

        public TimeSpan Length { get; private set; }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                PoseBones();
            }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return new ReadOnlyCollection<Matrix>(boneTransforms); }
        }

        /// <summary>
        /// Advances the position; a looping move wraps round, any other stops exactly at Length.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition = AvatarAnimation.AdvancePosition(currentPosition, elapsedAnimationTime, Length, loop);
        }

        private void PoseBones()
        {
            for (int i = 0; i < boneTransforms.Length; i++)
                boneTransforms[i] = Matrix.Identity;
            foreach (Keyframe keyframe in keyframes)
            {
                if (keyframe.Time > currentPosition)
                    break;
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
        }
    }
}
