using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;

public class SoundsController : AssignerBase, IAssigner
{
	public AudioSource[] sounds;

	public AudioSource[] musics;

	public SoundsController()
	{
	}

	/// <summary>
	/// Handles only "_on_refresh_mute" with args "sound" or "music" and a bool; other events or
	/// targets are ignored.
	/// </summary>
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		string eventName = args.EventName;
		string text = eventName;
		if (text != "_on_refresh_mute")
		{
			return;
		}
		string a = (string)args.Args[0];
		if (a != null)
		{
			if (!(a == "sound"))
			{
				if (!(a == "music"))
				{
					return;
				}
				this.SetMute(this.musics, (bool)args.Args[1]);
			}
			else
			{
				this.SetMute(this.sounds, (bool)args.Args[1]);
			}
		}
	}

	private void SetMute(AudioSource[] s, bool isMute)
	{
		for (int i = 0; i < s.Length; i++)
		{
			// The flag is inverted: true unmutes the sources, false mutes them.
			s[i].mute = !isMute;
		}
	}
}
