/*
 * Data holder pairing an event name with its content array, with no logic of its own.
 */
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.models
{
	public class PhotonResponse
	{
		public PhotonResponse()
		{
		}
		
		public string nameEvent { get; set; }
		public object[] content { get; set; }
	}
}
