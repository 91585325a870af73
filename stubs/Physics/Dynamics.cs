// Stands in for the Farseer Physics library (namespace FarseerPhysics.Dynamics); it is not that
// library. Only what the game calls: boxes and circles without rotation, gravity, impulses,
// category filtering, contacts that begin once, push-out along the axis of least overlap, ray casts.
using System;
using System.Collections.Generic;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
    [Flags]
    public enum Category
    {
        None = 0,
        All = int.MaxValue,
        Cat1 = 1, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4,
        Cat6 = 1 << 5, Cat7 = 1 << 6, Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9
    }

    /// <summary>
    /// Farseer also has a Kinematic body type; this stub has only these two.
    /// </summary>
    public enum BodyType { Static, Dynamic }

    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public delegate float RayCastCallback(Fixture fixture, Vector2 point, Vector2 normal, float fraction);

    public class CollisionFilter
    {
        public Category CollisionCategories = Category.Cat1;
        public Category CollidesWith = Category.All;
    }

    public class Fixture
    {
        public OnCollisionEventHandler OnCollision;

        public Fixture(Body body, Shape shape) : this(body, shape, null) { }

        internal Fixture(Body body, Shape shape, object userData)
        {
            Body = body;
            Shape = shape;
            UserData = userData;
            CollisionFilter = new CollisionFilter();
            body.FixtureList.Add(this);
        }

        public Body Body { get; private set; }
        internal Shape Shape { get; private set; }
        public object UserData { get; set; }
        public CollisionFilter CollisionFilter { get; private set; }
        public bool IsSensor { get; set; }
        /// <summary>
        /// Friction and Restitution are stored, but this stub's Step never reads them, whereas
        /// Farseer's contact solver uses both.
        /// </summary>
        public float Friction { get; set; }
        public float Restitution { get; set; }

        internal void GetBounds(out Vector2 min, out Vector2 max)
        {
            min = Body.Position + Shape.LocalMin;
            max = Body.Position + Shape.LocalMax;
        }

        internal bool Meets(Fixture other)
        {
            return (CollisionFilter.CollisionCategories & other.CollisionFilter.CollidesWith) != 0 &&
                   (other.CollisionFilter.CollisionCategories & CollisionFilter.CollidesWith) != 0;
        }
    }

    public class Body
    {
        private Vector2 _linearVelocity;

        public Body(World world)
        {
            FixtureList = new List<Fixture>();
            world.BodyList.Add(this);
        }

        public List<Fixture> FixtureList { get; private set; }
        public Vector2 Position { get; set; }
        public BodyType BodyType { get; set; }
        public bool IgnoreGravity { get; set; }
        public bool FixedRotation { get; set; }
        public bool SleepingAllowed { get; set; }
        internal object UserData { get; set; }
        /// <summary>
        /// Always 0, because bodies in this stub never rotate, whereas Farseer integrates angular
        /// velocity.
        /// </summary>
        public float Rotation { get { return 0; } }

        public Vector2 LinearVelocity
        {
            get { return _linearVelocity; }
            set { if (BodyType != BodyType.Static) _linearVelocity = value; }
        }

        internal float Mass
        {
            get
            {
                float mass = 0;
                foreach (Fixture f in FixtureList) mass += f.Shape.Density * f.Shape.Area;
                return mass > 0 ? mass : 1;
            }
        }

        public Fixture CreateFixture(Shape shape, object userData)
        {
            return new Fixture(this, shape, userData);
        }

        public void ApplyLinearImpulse(Vector2 impulse)
        {
            LinearVelocity += impulse / Mass;
        }
    }

    public class World
    {
        /// <summary>Two fixtures this close count as touching, so a resting body keeps one contact.</summary>
        private const float Skin = 0.01f;

        private readonly Dictionary<Tuple<Fixture, Fixture>, Contact> _contacts = new Dictionary<Tuple<Fixture, Fixture>, Contact>();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
            BodyList = new List<Body>();
        }

        public Vector2 Gravity { get; private set; }
        internal List<Body> BodyList { get; private set; }

        /// <summary>
        /// Moves each dynamic body by its velocity, then pushes it out of each solid fixture it
        /// overlaps along one axis and removes the velocity into it; unlike Farseer, there is no
        /// iterative solver, so Settings' iteration counts, masses in collisions, sleeping and
        /// FixedRotation play no part.
        /// </summary>
        public void Step(float dt)
        {
            List<Body> dynamicBodies = BodyList.FindAll(b => b.BodyType == BodyType.Dynamic);
            foreach (Body b in dynamicBodies)
            {
                if (!b.IgnoreGravity) b.LinearVelocity += Gravity * dt;
                b.Position += b.LinearVelocity * dt;
            }

            var solid = new List<Contact>();
            foreach (Tuple<Fixture, Fixture> pair in CandidatePairs(dynamicBodies))
            {
                Fixture a = pair.Item1, b = pair.Item2;
                Vector2 overlap = Overlap(a, b);
                bool touching = overlap.X > -Skin && overlap.Y > -Skin;
                Contact contact;
                bool known = _contacts.TryGetValue(pair, out contact);
                if (!touching)
                {
                    if (known) _contacts.Remove(pair);
                    continue;
                }

                bool enabled = true;
                if (!known)
                {
                    contact = new Contact(a, b);
                    contact.Manifold.LocalNormal = LeastOverlapAxis(a, b, overlap);
                    _contacts[pair] = contact;
                    if (a.OnCollision != null) enabled &= a.OnCollision(a, b, contact);
                    if (b.OnCollision != null) enabled &= b.OnCollision(b, a, contact);
                }
                if (enabled && !a.IsSensor && !b.IsSensor) solid.Add(contact);
            }

            foreach (Contact c in solid)
            {
                if (c.FixtureA.Body.BodyType == BodyType.Dynamic) PushOut(c.FixtureA, c.FixtureB);
                else PushOut(c.FixtureB, c.FixtureA);
            }
        }

        private IEnumerable<Tuple<Fixture, Fixture>> CandidatePairs(List<Body> dynamicBodies)
        {
            foreach (Body d in dynamicBodies)
                foreach (Body other in BodyList)
                {
                    // Each pair of dynamic bodies is visited once.
                    if (other == d || (other.BodyType == BodyType.Dynamic && BodyList.IndexOf(other) < BodyList.IndexOf(d)))
                        continue;
                    foreach (Fixture a in d.FixtureList)
                        foreach (Fixture b in other.FixtureList)
                            if (a.Meets(b)) yield return Tuple.Create(a, b);
                }
        }

        /// <summary>Penetration depth on each axis; a negative value is a gap.</summary>
        private static Vector2 Overlap(Fixture a, Fixture b)
        {
            Vector2 aMin, aMax, bMin, bMax;
            a.GetBounds(out aMin, out aMax);
            b.GetBounds(out bMin, out bMax);
            return new Vector2(Math.Min(aMax.X - bMin.X, bMax.X - aMin.X),
                               Math.Min(aMax.Y - bMin.Y, bMax.Y - aMin.Y));
        }

        /// <summary>Unit axis of least overlap, pointing from a towards b.</summary>
        private static Vector2 LeastOverlapAxis(Fixture a, Fixture b, Vector2 overlap)
        {
            Vector2 aMin, aMax, bMin, bMax;
            a.GetBounds(out aMin, out aMax);
            b.GetBounds(out bMin, out bMax);
            if (overlap.X < overlap.Y)
                return new Vector2(aMax.X - bMin.X < bMax.X - aMin.X ? 1 : -1, 0);
            return new Vector2(0, aMax.Y - bMin.Y < bMax.Y - aMin.Y ? 1 : -1);
        }

        private static void PushOut(Fixture moving, Fixture other)
        {
            Vector2 overlap = Overlap(moving, other);
            if (overlap.X <= 0 || overlap.Y <= 0) return;

            Body body = moving.Body;
            Vector2 normal = LeastOverlapAxis(moving, other, overlap);
            float depth = normal.X != 0 ? overlap.X : overlap.Y;
            body.Position -= normal * depth;
            float into = Vector2.Dot(body.LinearVelocity, normal);
            if (into > 0) body.LinearVelocity -= normal * into;
        }

        /// <summary>
        /// Reports each fixture the segment enters. The callback returns -1 to ignore the fixture,
        /// 0 to stop, a fraction to clip the segment there, or 1 to go on.
        /// </summary>
        public void RayCast(RayCastCallback callback, Vector2 point1, Vector2 point2)
        {
            float maxFraction = 1;
            foreach (Body body in BodyList.ToArray())
                foreach (Fixture f in body.FixtureList.ToArray())
                {
                    float fraction;
                    Vector2 normal;
                    if (!RayCastBox(f, point1, point2, maxFraction, out fraction, out normal)) continue;

                    float value = callback(f, point1 + fraction * (point2 - point1), normal, fraction);
                    if (value == 0) return;
                    if (value > 0) maxFraction = value;
                }
        }

        private static bool RayCastBox(Fixture f, Vector2 p1, Vector2 p2, float maxFraction, out float fraction, out Vector2 normal)
        {
            Vector2 min, max;
            f.GetBounds(out min, out max);
            Vector2 d = p2 - p1;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            normal = Vector2.Zero;
            fraction = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? p1.X : p1.Y, dir = axis == 0 ? d.X : d.Y;
                float lo = axis == 0 ? min.X : min.Y, hi = axis == 0 ? max.X : max.Y;
                if (Math.Abs(dir) < 1e-9f)
                {
                    if (p < lo || p > hi) return false;
                    continue;
                }
                float t1 = (lo - p) / dir, t2 = (hi - p) / dir;
                float sign = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1; }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    normal = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign);
                }
                tExit = Math.Min(tExit, t2);
            }
            // A segment that starts inside the fixture does not enter it.
            if (tEnter < 0 || tEnter > tExit || tEnter > maxFraction) return false;
            fraction = tEnter;
            return true;
        }
    }
}
