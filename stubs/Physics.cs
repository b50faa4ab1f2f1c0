// Stand-in for the Unity engine: physics with every collider an axis-aligned box centred on its object.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        // Whether this box, centred at centre, overlaps the other's.
        internal bool Overlaps(Collider other, Vector3 centre)
        {
            Vector3 gap = centre - other.transform.position, reach = (size + other.size) / 2;
            return MathF.Abs(gap.x) < reach.x && MathF.Abs(gap.y) < reach.y && MathF.Abs(gap.z) < reach.z;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public Vector3 velocity;

        // Moves unless the box would end inside a solid collider of another object.
        public void Move(Vector3 motion)
        {
            Vector3 to = transform.position + motion;
            if (Physics.Colliders().Any(c => !c.isTrigger && !Owns(c) && Overlaps(c, to)))
                motion = Vector3.zero;
            transform.position += motion;
            velocity = motion / Time.deltaTime;
        }

        bool Owns(Collider collider)
        {
            for (Transform t = collider.transform; t != null; t = t.parent)
                if (t == transform)
                    return true;
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() => Engine.objects.SelectMany(o => o.components).OfType<Collider>();

        // The nearest box along the ray; boxes that hold the origin (the caster's own) are passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                System.Numerics.Vector3 half = (c.size / 2).n, centre = c.transform.position.n;
                var a = (centre - half - origin.n) / dir.n;
                var b = (centre + half - origin.n) / dir.n;
                var near = System.Numerics.Vector3.Min(a, b);
                var far = System.Numerics.Vector3.Max(a, b);
                float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
                if (enter > 0 && enter <= exit && enter <= maxDistance)
                {
                    maxDistance = enter;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * enter };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
