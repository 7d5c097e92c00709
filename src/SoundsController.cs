/*
 * Mutes or unmutes a group of audio sources when a global "_on_refresh_mute" event arrives;
 * Args[0] names the group, "sound" or "music", and Args[1] is its on flag.
 */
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

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		if (args.EventName != "_on_refresh_mute")
		{
			return;
		}
		// A null or unknown target is ignored; Args[1] must be a bool only when the target
		// matches.
		string target = (string)args.Args[0];
		if (target != null)
		{
			if (!(target == "sound"))
			{
				if (!(target == "music"))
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

	private void SetMute(AudioSource[] s, bool isOn)
	{
		for (int i = 0; i < s.Length; i++)
		{
			// True unmutes the sources, false mutes them.
			s[i].mute = !isOn;
		}
	}
}
