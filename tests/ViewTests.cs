/*
 * Checks that two views, a card copied from a hand-built prefab and a coin on a bare object, land
 * exactly on the target given to InitTransition after the engine steps for a fixed time.
 */
using UnityEngine;
using Xunit;

/// <summary>Views built by hand, as the scene's prefabs hold them, on a fresh engine.</summary>
public class ViewTests
{
	[Fact]
	public void FlatCard_MovedAtOnceAfterInstantiate_ReachesItsEnd()
	{
		Engine.Reset();
		var prefab = new GameObject("Card");
		prefab.AddComponent<FlatCardView>();
		var card = ((GameObject)Object.Instantiate(prefab)).GetComponent<FlatCardView>();
		card.InitTransition(new Vector3(40, 0, 0));
		// Steps half a second of frames. The assertion then compares with == against the exact end
		// vector.
		Engine.StepSeconds(0.5f);
		Assert.True(card.transform.localPosition == new Vector3(40, 0, 0));
	}

	[Fact]
	public void ParabolaTransition_VerticalFlight_EndsAtItsEnd()
	{
		Engine.Reset();
		var coin = new GameObject("Coin").AddComponent<ParabolaTransition>();
		coin.rectTransform = (RectTransform)coin.transform;
		coin.InitTransition(new Vector3(0, 300, 0));
		Engine.StepSeconds(1f);
		Assert.True(coin.rectTransform.localPosition == new Vector3(0, 300, 0));
	}
}
