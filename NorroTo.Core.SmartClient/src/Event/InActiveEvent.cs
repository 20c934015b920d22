/*
 * A Prism publish/subscribe event whose subscribers receive a single boolean payload.
 */
using NorroTo.Core.SmartClient.Service;
using Prism.Events;

namespace NorroTo.Core.SmartClient.Event
{
	public class InActiveEvent : PubSubEvent<bool>
	{
		public InActiveEvent() : base() { }
	}
}
