using System;

/// <summary>
/// Carries whether the sleepwalker is walking toward a fall, and how close she is (0 far, 1 at the edge).
/// </summary>
public class DangerChangedEventArgs : EventArgs
{
    public DangerChangedEventArgs(bool inDanger, float progress)
    {
        InDanger = inDanger;
        Progress = progress;
    }

    public bool InDanger { get; private set; }
    public float Progress { get; private set; }
}
