/*
 * Asks EndSceneSleepwalkerAnimations to play one of the sleepwalker's animations. MaxValue is no
 * animation: it stays last and marks "nothing requested yet".
 */
using System;

public class PlayBobAnimationEventArgs : EventArgs
{
    public enum AnimationType
    {
        Idle,
        Walking,
        Colliding,
        FallingToDeath,
        FallOnBed,
        DeathByDog,
        DeathByManHole,
        JumpedToDeath,
        TrainStopLeft,
        TrainStopRight,
        TrainHitLeft,
        TrainHitRight,
        Landing,
        MaxValue
    }

    public PlayBobAnimationEventArgs(AnimationType aniToPlay)
    {
        AniToPlay = aniToPlay;
    }

    public AnimationType AniToPlay { get; private set; }
}
