// Stand-in for the game engine (not the engine itself): box colliders turned and moved with their
// transforms, ray casts, and trigger events when a box starts to overlap a trigger box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		int poseVersion = -1;
		Vector3 centre, axisX, axisY, axisZ;

		void Pose()
		{
			int stamp = transform.Stamp;
			if (poseVersion == stamp)
				return;
			Quaternion r = transform.rotation;
			centre = transform.position + r * center;
			axisX = r * Vector3.right;
			axisY = r * Vector3.up;
			axisZ = r * Vector3.forward;
			poseVersion = stamp;
		}

		internal Vector3 Center { get { Pose(); return centre; } }

		internal Vector3 Axis(int i) { Pose(); return i == 0 ? axisX : i == 1 ? axisY : axisZ; }

		/// <summary>
		/// Size is halved as set, because transforms here have no scale, whereas Unity multiplies a
		/// box's size by its transform's scale.
		/// </summary>
		internal float Half(int i) => (i == 0 ? size.x : i == 1 ? size.y : size.z) / 2f;

		internal bool Holds(Vector3 point)
		{
			Vector3 d = point - Center;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(Vector3.Dot(d, Axis(i))) > Half(i))
					return false;
			return true;
		}

		/// <summary>The distance along the ray where it enters the box, if it does.</summary>
		internal bool Enter(Vector3 origin, Vector3 direction, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			Vector3 d = Center - origin;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(Axis(i), d), f = Vector3.Dot(Axis(i), direction), h = Half(i);
				if (Math.Abs(f) < 1e-7f)
				{
					if (Math.Abs(e) > h) { distance = 0; return false; }
					continue;
				}
				float t1 = (e - h) / f, t2 = (e + h) / f;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		internal float Radius => new Vector3(size.x, size.y, size.z).magnitude / 2f;

		/// <summary>Separating axis test of two turned boxes.</summary>
		internal bool Overlaps(BoxCollider other)
		{
			Vector3 gap = other.Center - Center;
			if (gap.magnitude > Radius + other.Radius)
				return false;
			var axes = new List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(Axis(i));
				axes.Add(other.Axis(i));
				for (int j = 0; j < 3; j++)
					axes.Add(Vector3.Cross(Axis(i), other.Axis(j)));
			}
			foreach (Vector3 axis in axes)
			{
				if (axis.magnitude < 1e-5f)
					continue;
				Vector3 l = axis.normalized;
				float reach = 0f;
				for (int i = 0; i < 3; i++)
					reach += Math.Abs(Vector3.Dot(Axis(i), l)) * Half(i) + Math.Abs(Vector3.Dot(other.Axis(i), l)) * other.Half(i);
				if (Math.Abs(Vector3.Dot(gap, l)) > reach)
					return false;
			}
			return true;
		}
	}

	public struct RaycastHit
	{
		public float distance { get; internal set; }
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
			Raycast(origin, direction, out hitInfo, float.PositiveInfinity);

		/// <summary>The nearest box hit, passing over a box that holds the ray's origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			Vector3 dir = direction.normalized;
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			bool hit = false;
			foreach (BoxCollider box in Engine.Boxes())
			{
				Vector3 toCentre = box.Center - origin;
				float along = Vector3.Dot(toCentre, dir);
				if (along < -box.Radius || (toCentre - dir * along).magnitude > box.Radius)
					continue;
				if (box.Holds(origin) || !box.Enter(origin, dir, out float d) || d > best)
					continue;
				best = d;
				hit = true;
				hitInfo = new RaycastHit { distance = d, point = origin + dir * d, collider = box };
			}
			return hit;
		}
	}
}
