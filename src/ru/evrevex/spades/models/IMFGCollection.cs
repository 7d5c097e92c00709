using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
	/// <summary>
	/// A list of mail or friend entries filled from the server's JSON.
	/// </summary>
	public interface IMFGCollection
	{
		List<IMFGModel> Models { get; }

		void Add(LitJson.JsonData data);

		void Remove(IMFGModel model);

		void RemoveAll();
	}
}
