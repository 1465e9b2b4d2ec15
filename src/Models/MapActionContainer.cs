/*
 * Holds one map action entry's ids, order and exhibit, fixed at construction, plus an animation
 * list that callers extend step by step.
 */
using System.Collections.Generic;

public class MapActionContainer {
    public MapActionContainer(int mapActionId, int mapActionContainerId, int entryWaypointId,
        int order, int exhibitId) {
        MapActionId = mapActionId;
        MapActionContainerId = mapActionContainerId;
        EntryWaypointId = entryWaypointId;
        Order = order;
        ExhibitId = exhibitId;
        // Starts empty so AddAnimationSequence can append at once; steps keep the order in which
        // they were added.
        Sequence = new List<AnimationSequence>();
    }

    public int MapActionId { get; protected set; }
    public int MapActionContainerId { get; protected set; }
    public int EntryWaypointId { get; protected set; }
    public int Order { get; protected set; }
    public int ExhibitId { get; protected set; }
    public List<AnimationSequence> Sequence { get; protected set; }

    public void AddAnimationSequence(string animation, float duration) {
        Sequence.Add(new AnimationSequence() {Animation = animation, Duration = duration});
    }
}

/// <summary>
/// One animation name paired with its duration, stored in plain mutable fields with no validation.
/// </summary>
public class AnimationSequence {
    public string Animation;
    public float Duration;
}
