// Stand-in for the Xbox avatar system (Microsoft.Xna.Framework.Avatar), which exists only on the
// console. Descriptions and renderers hold nothing and draw nothing; the preset animations keep
// time like the real ones (the workout ends a move when CurrentPosition reaches Length) and pose
// every bone at rest. The four stands last several seconds each, none alike (4 to 7 s); the quick
// moves last a second.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Avatar
{
    public enum AvatarBodyType
    {
        Female,
        Male
    }

    /// <summary>The presets the game plays: four idle stands (cast from 0..3), then the quick moves.</summary>
    public enum AvatarAnimationPreset
    {
        Stand0,
        Stand1,
        Stand2,
        Stand3,
        Celebrate,
        Wave,
        Clap
    }

    public class AvatarDescription
    {
        private AvatarDescription(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; private set; }

        /// <summary>Completes at once: the callback runs before this returns.</summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            TaskCompletionSource<AvatarDescription> request = new TaskCompletionSource<AvatarDescription>(state);
            request.SetResult(new AvatarDescription(gamer != null));
            if (callback != null)
                callback(request.Task);
            return request.Task;
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return ((Task<AvatarDescription>)result).Result;
        }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription(true);
        }

        public static AvatarDescription CreateRandom(AvatarBodyType bodyType)
        {
            return new AvatarDescription(true);
        }
    }

    public class AvatarRenderer : IDisposable
    {
        /// <summary>Bones in an avatar skeleton.</summary>
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription description) { }

        public AvatarRenderer(AvatarDescription description, bool useLoadingEffect) { }

        public void Dispose() { }

        /// <summary>Every bone at rest.</summary>
        internal static ReadOnlyCollection<Matrix> RestPose()
        {
            Matrix[] bones = new Matrix[BoneCount];
            for (int i = 0; i < bones.Length; i++)
                bones[i] = Matrix.Identity;
            return new ReadOnlyCollection<Matrix>(bones);
        }
    }

    public class AvatarAnimation
    {
        private static readonly ReadOnlyCollection<Matrix> restPose = AvatarRenderer.RestPose();
        private TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            Length = TimeSpan.FromSeconds(preset <= AvatarAnimationPreset.Stand3 ? 4 + (int)preset : 1);
        }

        public TimeSpan Length { get; private set; }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return restPose; }
        }

        /// <summary>
        /// Advances the position; a looping animation wraps round, any other stops exactly at
        /// Length.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            currentPosition = AdvancePosition(currentPosition, elapsedAnimationTime, Length, loop);
        }

        internal static TimeSpan AdvancePosition(TimeSpan position, TimeSpan elapsed, TimeSpan length, bool loop)
        {
            position += elapsed;
            if (position < length)
                return position;
            if (loop && length > TimeSpan.Zero)
                return TimeSpan.FromTicks(position.Ticks % length.Ticks);
            return length;
        }
    }
}
