// Stand-in for Unity's Animation Rigging and Animations packages: rig weights and constraints
// keep their values.
using UnityEngine;

namespace UnityEngine.Animations.Rigging
{
    public class Rig : Behaviour
    {
        public float weight { get; set; } = 1;
    }
    public class RigBuilder : Behaviour { }
    public struct MultiAimConstraintData
    {
        public Transform constrainedObject { get; set; }
    }
    public class MultiAimConstraint : Behaviour
    {
        public float weight { get; set; } = 1;
        public MultiAimConstraintData data;
    }
}

namespace UnityEngine.Animations
{
    public class LookAtConstraint : Behaviour { public float weight { get; set; } = 1; }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public double time { get; set; }
        /// <summary>
        /// Empty in this stub, unlike Unity, where Play starts the timeline and time advances.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }
}
