// Stand-in for Unity's navigation (UnityEngine.AI): an agent walks in a straight line at its
// speed toward its destination.
using System.Linq;
using UnityEngine;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        static NavMeshAgent()
        {
            Engine.frameHooks.Add(() => { foreach (var a in Engine.FindAll<NavMeshAgent>(false).ToList()) a.Move(); });
        }
        Vector3 target;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120;
        public float acceleration { get; set; } = 8;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnNavMesh => true;
        public float baseOffset { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 destination { get => target; set => SetDestination(value); }
        public float remainingDistance => hasPath ? (target - transform.position).magnitude : 0;
        public bool SetDestination(Vector3 p) { target = p; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 p) { transform.position = p; hasPath = false; return true; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        /// <summary>
        /// Speed applies at once and turning is instant, unlike Unity, which uses acceleration and
        /// angularSpeed.
        /// </summary>
        void Move()
        {
            if (!hasPath || isStopped || !updatePosition) { velocity = Vector3.zero; return; }
            // Along the mesh, up and down stairs too: straight to the target, height included.
            Vector3 to = target - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= stoppingDistance + 1e-3f) { velocity = Vector3.zero; return; }
            Vector3 move = to.magnitude - stoppingDistance <= step ? to - to.normalized * stoppingDistance : to.normalized * step;
            transform.position += move;
            velocity = Time.deltaTime > 0 ? move / Time.deltaTime : Vector3.zero;
            if (updateRotation && Flat(move).sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(Flat(move));
        }
    }

    public struct NavMeshHit { public Vector3 position; public bool hit; }
    public static class NavMesh
    {
        /// <summary>
        /// Always true with p unchanged, unlike Unity, which returns false when no mesh lies within
        /// maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 p, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = p, hit = true };
            return true;
        }
        public const int AllAreas = -1;
    }
}
