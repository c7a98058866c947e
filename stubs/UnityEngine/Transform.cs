// Stand-in for the Unity engine: the transform hierarchy (position and scale; rotation is kept only).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles = Vector3.zero;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// As in Unity, the world position and scale stay as they were.
				Vector3 worldPosition = position;
				Vector3 worldScale = lossyScale;
				if (_parent != null)
				{
					_parent.Children.Remove(this);
				}
				_parent = value;
				if (value != null)
				{
					value.Children.Add(this);
				}
				position = worldPosition;
				localScale = Divide(worldScale, ParentScale);
			}
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Multiply(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
		}

		public Vector3 lossyScale
		{
			get { return Multiply(ParentScale, localScale); }
		}

		private Vector3 ParentScale
		{
			get { return _parent == null ? Vector3.one : _parent.lossyScale; }
		}

		/// <summary>
		/// Finds a descendant by a path of child names such as "a/b", inactive children included.
		/// </summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.Children.Find(child => child.gameObject.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		private static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}
}
