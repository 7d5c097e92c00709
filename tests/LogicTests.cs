/*
 * Checks MainGameController's logic framework through Rec, a logic that logs each step it
 * receives. The switching tests read that log to find the order of exit and enter and the args
 * each one gets. The dispatch theory sends commands with different prefixes to one active Rec. The
 * assigner tests build a knock button on a started test scene. They check how a global event, Do
 * and DoMethod reach its view components, and how the view's result goes back to the active logic.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The logic framework: switching logics, dispatch by prefix, assigners by reflection.</summary>
public class LogicTests
{
	/// <summary>Writes every step it gets, with its args, to a shared log.</summary>
	class Rec : UnityLogicAdvanced
	{
		readonly string name;
		readonly List<string> log;

		public Rec(string name, List<string> log) { this.name = name; this.log = log; }

		static string Fmt(object o) => o is object[] a ? "[" + string.Join(",", a.Select(Fmt)) + "]" : o + "";
		/// <summary>
		/// Each entry is name.step, then the args flattened by Fmt, then on or off from Active at
		/// that moment. For example, Do("btn_ok", new object[] { 5 }) on logic a logs
		/// "a.Btn[btn_ok,[5]] on".
		/// </summary>
		void Say(string step, object[] args) => log.Add(name + "." + step + Fmt(args) + (Active ? " on" : " off"));

		public override void OnEnter(params object[] args) => Say("enter", args);
		public override void OnExit(params object[] args) => Say("exit", args);
		public override void Btn(params object[] args) => Say("Btn", args);
		public override void End(params object[] args) => Say("End", args);
		public override void Mod(params object[] args) => Say("Mod", args);
		public override void Photon(params object[] args) => Say("Photon", args);
		public override void Response(params object[] args) => Say("Response", args);
	}

	[Fact]
	public void SetActiveLogic_ExitsOldBeforeEnteringNew_WithSameArgs()
	{
		var log = new List<string>();
		var c = new MainGameController(null, "");
		c.Add("a", new Rec("a", log));
		c.Add("b", new Rec("b", log));
		c.SetActiveLogic("a");
		c.SetActiveLogic("b", "x", 1);
		// The old logic's exit receives the new args. Exit logging off and enter logging on shows
		// that the active mark is cleared before OnExit runs and set before OnEnter runs.
		Assert.Equal(new[] { "a.enter[] on", "a.exit[x,1] off", "b.enter[x,1] on" }, log);
		Assert.Same(c["b"], c.Active);
	}

	[Fact]
	public void SetActiveLogic_EmptyNameEndsTheActive_UnknownNameThrowsAndKeepsIt()
	{
		var log = new List<string>();
		var c = new MainGameController(null, "");
		c.Add("a", new Rec("a", log));
		c.SetActiveLogic("a");
		// An unknown name throws before the old logic is exited: the log has no a.exit from it,
		// and a stays active.
		Assert.Throws<KeyNotFoundException>(() => c.SetActiveLogic("nope"));
		Assert.Same(c["a"], c.Active);
		// An empty name exits the active logic with no args and leaves Active null.
		c.SetActiveLogic(string.Empty);
		Assert.Null(c.Active);
		Assert.Equal(new[] { "a.enter[] on", "a.exit[] off" }, log);
	}

	[Fact]
	public void Foreach_VisitsEveryRegisteredLogicByName()
	{
		var c = new MainGameController(null, "");
		// Enumerating the controller yields name and logic pairs, and its constructor already
		// registers Lobby and Friends.
		var visited = c.Cast<KeyValuePair<string, ILogic>>().ToList();
		Assert.Contains(visited, p => p.Key == "Lobby" && p.Value == c["Lobby"]);
		Assert.Contains(visited, p => p.Key == "Friends" && p.Value == c["Friends"]);
	}

	[Fact]
	public void U_MaxAndMin_WithSortsAscendingComparer()
	{
		var numbers = new[] { 3, 9, 1, 5 };
		// The comparer a - b is negative when a is smaller, so the sort is ascending: Max gives 9,
		// the last, and Min gives 1, the first.
		Assert.Equal(new[] { 1, 3, 5, 9 }, ru.evrevex.utils.U.Sort(numbers, (a, b) => a - b));
		Assert.Equal(9, ru.evrevex.utils.U.Max(numbers, (a, b) => a - b));
		Assert.Equal(1, ru.evrevex.utils.U.Min(numbers, (a, b) => a - b));
	}

	[Theory]
	[InlineData("btn_ok", "Btn")]
	[InlineData("end_anim", "End")]
	[InlineData("mod_sort", "Mod")]
	[InlineData("photon_joined", "Photon")]
	[InlineData("response_init", "Response")]
	[InlineData("tap_btn_ok", null)]
	public void Do_HandsWholeArgsOnByPrefix(string command, string handler)
	{
		var log = new List<string>();
		var c = new MainGameController(null, "");
		c.Add("a", new Rec("a", log));
		c.SetActiveLogic("a");
		log.Clear();
		c.Do(command, new object[] { 5 });
		// The handler gets the whole command and the args array as its own two arguments:
		// [btn_ok,[5]]. A command without one of the five prefixes, such as tap_btn_ok, reaches no
		// handler.
		Assert.Equal(handler == null ? new string[0] : new[] { "a." + handler + "[" + command + ",[5]] on" }, log);
	}

	/// <summary>
	/// A knock button as a scene holds it: KnockButtonView and ScoreInfoView (with a Renderer)
	/// beside a KnockButtonAssigner, under a running GameMainLogic whose active logic records.
	/// </summary>
	static KnockButtonAssigner KnockButton(out KnockButtonView knock, out Renderer renderer, out List<string> log)
	{
		var c = TestScene.Start();
		log = new List<string>();
		c.Add("Rec", new Rec("rec", log));
		c.SetActiveLogic("Rec");
		log.Clear();
		var go = new GameObject("KnockButton");
		// Unity calls a component's Awake only once its object becomes active. So every view field
		// is set while the object is inactive, before SetActive(true) and one Step start it.
		go.SetActive(false);
		knock = go.AddComponent<KnockButtonView>();
		knock.rectTransform = (RectTransform)go.transform;
		knock.mainButtonImage = go.AddComponent<Image>();
		knock.textOnButton = new GameObject("Text").AddComponent<Text>();
		knock.textShadow = go.AddComponent<SoftShadow>();
		// All three colour fields share one array of three default colours.
		knock.cButton = knock.cText = knock.cShadow = new Color32[3];
		knock.mainButtonSprites = new Sprite[2];
		go.AddComponent<ScoreInfoView>();
		renderer = go.AddComponent<Renderer>();
		var assigner = go.AddComponent<KnockButtonAssigner>();
		go.SetActive(true);
		Engine.Step();
		return assigner;
	}

	[Fact]
	public void Assigner_GlobalEventCallsViewWithParamsPacked_ViewResultGoesToActiveLogic()
	{
		KnockButton(out var knock, out _, out var log);
		// Scale 0 means the button starts hidden. The event's params "knock" and 7 reach the view,
		// which shows KNOCK and the count and scales back to 1.
		Assert.Equal(0f, knock.rectTransform.localScale.x);
		TestScene.Controller.DoGlobalEvent(null, "on_set_knock_button", "knock", 7);
		Assert.Equal("KNOCK\n7", knock.textOnButton.text);
		Assert.Equal(1f, knock.rectTransform.localScale.x);
		// Releasing the button sends btn_knock with an empty args array to the active logic, Rec.
		knock.OnPointerUp();
		Assert.Equal(new[] { "rec.Btn[btn_knock,[]] on" }, log);
	}

	[Theory]
	[InlineData("Hide", 0f, false)]
	[InlineData("KnockButtonView.Hide", 0f, true)]
	[InlineData("ScoreInfoView.Hide", 1f, false)]
	public void Assigner_Do_CallsEveryComponentOrOnlyTheNamedScript(string method, float knockScale, bool rendered)
	{
		var assigner = KnockButton(out var knock, out var renderer, out _);
		assigner.Do("Show");
		// "Hide" alone calls Hide on every component, so the knock scale is 0 and the renderer is
		// off. A script-qualified name calls only that script: KnockButtonView.Hide leaves the
		// renderer on, and ScoreInfoView.Hide turns it off while the knock scale stays 1.
		assigner.Do(method);
		Assert.Equal(knockScale, knock.rectTransform.localScale.x);
		Assert.Equal(rendered, renderer.enabled);
	}

	[Fact]
	public void Assigner_DoMethod_CountsParamsArrayAsOneParameter()
	{
		var assigner = KnockButton(out var knock, out _, out _);
		assigner.DoMethod("SetKnockButton", new object[] { "gin" });
		Assert.Equal("GIN", knock.textOnButton.text);
		// A params array counts as a single parameter. One argument therefore matches
		// SetKnockButton, while the two loose arguments here match no call, and the text stays
		// GIN.
		assigner.DoMethod("SetKnockButton", "knock", 3);
		Assert.Equal("GIN", knock.textOnButton.text);
	}
}
