/*
 * A fragment an activity shows, with empty hooks for attach and back.
 */
using UnityEngine;

namespace Pi
{
	public class PiMonoFragment : MonoBehaviour
	{
		public PiActivity Activity;

		public virtual void OnAttach()
		{
		}

		public virtual void OnBackButton()
		{
		}
	}
}
