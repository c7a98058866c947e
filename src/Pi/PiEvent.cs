/*
 * Carries one raised event's name, sender and arguments; the internal constructor keeps creation
 * within this assembly.
 */
namespace Pi
{
	public class PiEvent
	{
		public string Name { get; private set; }
		public object Sender { get; private set; }
		public object Args { get; private set; }

		internal PiEvent(string name, object sender, object args)
		{
			Name = name;
			Sender = sender;
			Args = args;
		}
	}
}
