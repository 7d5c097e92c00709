/*
 * Runs a three-reel daily-bonus slot whose outcome is chosen before the spin. Show takes the win
 * amount and multiplier and gives each reel a strip, placing a winning symbol when the amount is
 * above zero. Spin starts all reels, and once all three report OnSpinEnd any win is blinked and
 * counted into the total before end_dailybonus_spin is raised. The total builds over spins until
 * Hide clears it. Start must run before Show, since a win reads dict.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotMachineController : GameComponentBase, IGameComponent
{
	public ReelView[] reels;

	public Sprite[] symbolSprites;

	public Text spinCount;

	public Text totalWinText;

	public GameObject multiplierObj;

	public AudioSource reelStartSound;

	/// <summary>
	/// Reset by Spin; the result is handled when it reaches 3, one per reel.
	/// </summary>
	private int countSpinEnd;

	/// <summary>
	/// 0 is a losing spin; a win must be a key of dict (100, 200, 500 or 1000).
	/// </summary>
	private int currentWinCoins;

	private int totalWinCoins;

	private bool rewardBlink;

	private int multiple = 1;

	/// <summary>
	/// Maps each win amount to the three symbols of one rank; the winning symbol is picked at
	/// random among them.
	/// </summary>
	private Dictionary<int, string[]> dict;

	private List<string> symbols = new List<string>
	{
		"Ace_C",
		"Ace_D",
		"Ace_S",
		"King_C",
		"King_D",
		"King_H",
		"King_C",
		"King_D",
		"King_H",
		"Queen_C",
		"Queen_D",
		"Queen_S",
		"Queen_C",
		"Queen_D",
		"Queen_S",
		"Queen_C",
		"Queen_D",
		"Queen_S",
		"Jack_D",
		"Jack_H",
		"Jack_S",
		"Jack_D",
		"Jack_H",
		"Jack_S",
		"Jack_D",
		"Jack_H",
		"Jack_S",
		"Jack_D",
		"Jack_H",
		"Jack_S"
	};

	/// <summary>
	/// Base strips, one per reel; SetSpecialSymbol works on copies, so these lists never change.
	/// </summary>
	private List<string> firstReelSymbols = new List<string>
	{
		"King_H",
		"Jack_D",
		"Jack_H",
		"Jack_H",
		"Jack_D",
		"Ace_C",
		"King_H",
		"Queen_C",
		"Jack_H",
		"Queen_S",
		"Ace_S",
		"Jack_S",
		"Queen_D",
		"Jack_S",
		"Jack_H",
		"Ace_D",
		"Queen_S",
		"Jack_S",
		"Queen_D",
		"King_C"
	};

	private List<string> secondReelSymbols = new List<string>
	{
		"Queen_D",
		"Queen_D",
		"Jack_H",
		"King_D",
		"King_C",
		"Jack_S",
		"Jack_H",
		"King_D",
		"Ace_C",
		"Ace_S",
		"Queen_C",
		"Jack_S",
		"Jack_D",
		"Jack_D",
		"Jack_H",
		"Jack_D",
		"Queen_C",
		"Queen_S",
		"Queen_C",
		"Queen_S",
		"King_C",
		"Jack_H",
		"Ace_D"
	};

	private List<string> thirdReelSymbols = new List<string>
	{
		"Jack_S",
		"Jack_H",
		"Ace_C",
		"Jack_D",
		"Queen_C",
		"King_H",
		"Queen_S",
		"Jack_D",
		"King_D",
		"Jack_S",
		"Jack_H",
		"King_H",
		"Queen_D",
		"Queen_S",
		"Jack_D",
		"Ace_D",
		"Queen_D",
		"Jack_S",
		"King_C",
		"Jack_D",
		"King_C",
		"Queen_S",
		"Ace_S",
		"Queen_C",
		"King_D",
		"Queen_C"
	};

	/// <summary>
	/// Symbol written at index 1 of each reel's next strip; a win replaces it with that win's
	/// symbol.
	/// </summary>
	private string[] startSymbols = new string[]
	{
		"Ace_S",
		"Ace_S",
		"Ace_S"
	};

	public SlotMachineController()
	{
	}

	public override event DLogicEvent OnResult;

	private void Start()
	{
		this.dict = new Dictionary<int, string[]>();
		this.dict.Add(100, new string[]
		{
			"Jack_D",
			"Jack_H",
			"Jack_S"
		});
		this.dict.Add(200, new string[]
		{
			"Queen_C",
			"Queen_D",
			"Queen_S"
		});
		this.dict.Add(500, new string[]
		{
			"King_C",
			"King_D",
			"King_H"
		});
		this.dict.Add(1000, new string[]
		{
			"Ace_C",
			"Ace_D",
			"Ace_S"
		});
		this.reels[0].OnSpinEnd += new MainGameController.DChanged(this.HandleOnSpinEnd);
		this.reels[1].OnSpinEnd += new MainGameController.DChanged(this.HandleOnSpinEnd);
		this.reels[2].OnSpinEnd += new MainGameController.DChanged(this.HandleOnSpinEnd);
		this.totalWinText.text = string.Empty;
	}

	/// <summary>
	/// On a loss the total is shown unchanged and the event goes out at once; on a win the count-up
	/// starts and Pause holds the event for one second.
	/// </summary>
	private void HandleOnSpinEnd(params object[] args)
	{
		this.countSpinEnd++;
		if (this.countSpinEnd == 3)
		{
			if (this.rewardBlink)
			{
				this.reels[0].RewardBlink();
				this.reels[1].RewardBlink();
				this.reels[2].RewardBlink();
				this.RecalculateTotalWin();
				base.StartCoroutine(this.Pause());
			}
			else
			{
				this.totalWinCoins += this.currentWinCoins;
				this.totalWinText.text = "$" + this.totalWinCoins;
				this.OnResult(this, new LogicEventArgs("end_dailybonus_spin", new object[0]));
			}
		}
	}

	private IEnumerator Pause()
	{
		yield return new WaitForSeconds(1f);
		this.OnResult(this, new LogicEventArgs("end_dailybonus_spin", new object[0]));
		yield break;
	}

	public void Show(params object[] args)
	{
		args = (args[0] as object[]);
		this.currentWinCoins = (int)args[0];
		this.multiple = (int)args[1];
		if (this.currentWinCoins > 0)
		{
			this.rewardBlink = true;
		}
		else
		{
			this.rewardBlink = false;
		}
		if (this.multiple > 1)
		{
			this.multiplierObj.SetActive(true);
		}
		else
		{
			this.multiplierObj.SetActive(false);
		}
		this.reels[0].InitIdle(this.GetSymbols(this.SetSpecialSymbol(this.firstReelSymbols, this.currentWinCoins, ref this.startSymbols[0])));
		this.reels[1].InitIdle(this.GetSymbols(this.SetSpecialSymbol(this.secondReelSymbols, this.currentWinCoins, ref this.startSymbols[1])));
		this.reels[2].InitIdle(this.GetSymbols(this.SetSpecialSymbol(this.thirdReelSymbols, this.currentWinCoins, ref this.startSymbols[2])));
	}

	public void Hide(params object[] args)
	{
		this.totalWinText.text = string.Empty;
		this.totalWinCoins = 0;
	}

	public void Spin(params object[] args)
	{
		args = (args[0] as object[]);
		this.reelStartSound.Play();
		// The spin count text changes half a second after the reels start.
		base.StartCoroutine(this.SetSpinCount((string)args[0]));
		this.countSpinEnd = 0;
		this.reels[0].Spin();
		this.reels[1].Spin();
		this.reels[2].Spin();
	}

	private IEnumerator SetSpinCount(string count)
	{
		yield return new WaitForSeconds(0.5f);
		this.spinCount.text = count;
		yield break;
	}

	public void RefreshSpinCount(params object[] args)
	{
		args = (args[0] as object[]);
		this.spinCount.text = (string)args[0];
	}

	/// <summary>
	/// Names with no matching sprite are dropped, so the strip can be shorter than the list and
	/// later symbols shift up.
	/// </summary>
	private List<Sprite> GetSymbols(List<string> _symbols)
	{
		List<Sprite> list = new List<Sprite>();
		for (int i = 0; i < _symbols.Count; i++)
		{
			Sprite sprite = this.GetSprite(_symbols[i]);
			Debug.Log(sprite);
			if (sprite != null)
			{
				list.Add(sprite);
			}
		}
		Debug.Log(list.Count);
		return list;
	}

	private Sprite GetSprite(string name)
	{
		for (int i = 0; i < this.symbolSprites.Length; i++)
		{
			if (this.symbolSprites[i].name == name)
			{
				return this.symbolSprites[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Changes a copy of the reel list, so a losing spin stops on the reel's own symbols. dictKey
	/// must be 0 or a key of dict; another value throws KeyNotFoundException. The winning symbol
	/// goes at Count - 2.
	/// </summary>
	private List<string> SetSpecialSymbol(List<string> _symbols, int dictKey, ref string startSpecSymbol)
	{
		_symbols = new List<string>(_symbols);
		_symbols[1] = startSpecSymbol;
		if (dictKey == 0)
		{
			return _symbols;
		}
		string symbol = this.dict[dictKey][UnityEngine.Random.Range(0, 3)];
		_symbols[_symbols.Count - 2] = symbol;
		startSpecSymbol = symbol;
		return _symbols;
	}

	private void RecalculateTotalWin()
	{
		// Counts up in ten ticks of one tenth of the final amount; e.g. 500 with multiple 3 aims
		// 1500 above the total in steps of 150.
		int targetWin = this.totalWinCoins + this.currentWinCoins * this.multiple;
		int step = 0;
		switch (this.currentWinCoins)
		{
		case 100:
			step = 10 * this.multiple;
			break;
		case 200:
			step = 20 * this.multiple;
			break;
		case 500:
			step = 50 * this.multiple;
			break;
		case 1000:
			step = 100 * this.multiple;
			break;
		}
		base.StartCoroutine(this.Recalculate(targetWin, step));
	}

	private IEnumerator Recalculate(int targetWin, int step)
	{
		// One step every 0.05 s, so ten ticks take half a second and finish inside Pause's one
		// second.
		while (targetWin > this.totalWinCoins)
		{
			yield return new WaitForSeconds(0.05f);
			this.totalWinCoins += step;
			this.totalWinText.text = "$" + this.totalWinCoins;
		}
		yield break;
	}
}
