/*
 * Dispatches string-named commands to the IGameComponent scripts on the same GameObject by
 * reflection, and connects them to the global event bus of the GameMainLogic controller. Awake
 * collects the components. Start subscribes to the controller's OnGlobalEvent and to each
 * component's OnResult, and OnDisable removes those handlers again. Subclasses react to events by
 * overriding the two handlers and the _Awake and _Start hooks. Do and DoMethod take a method name,
 * optionally prefixed by a component type name and a dot, and call every matching public method;
 * call packs any trailing params arguments into a typed array first.
 */
using ru.evrevex.logic;
using ru.evrevex.utils;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class AssignerBase : MonoBehaviour, IAssigner
{
	#region Инициализация

	protected IGameComponent[] GameComponents { get; set; }
	protected ILogicControllerAdvanced Controller { get; set; }

	void Awake()
	{
		_Awake();
	}

	/// <summary>
	/// This runs in Awake, before Start reads GameComponents, so an override that does not call
	/// this base version leaves the array null when Start iterates it.
	/// </summary>
	public virtual void _Awake()
    {
		var scrips = GetComponents(typeof(IGameComponent));

		GameComponents = new IGameComponent[scrips.Length];

		for (int i = 0; i < GameComponents.Length; i++)
		{
			GameComponents[i] = scrips[i] as IGameComponent;
		}
	}
	void Start()
	{
		// The controller is looked up here rather than in Awake, so it is available only from
		// Start onwards; _Start is called last so subclass code runs with the handlers already
		// attached.
		var mainlogic = FindObjectOfType(typeof(GameMainLogic)) as GameMainLogic;

		Controller = mainlogic.Controller;

		Controller.OnGlobalEvent += HandleOnGlobalEvent;

		foreach (var script in GameComponents)
		{
			script.OnResult += HandleOnResult;
		}
		_Start();
	}
	void OnDisable()
	{
		Controller.OnGlobalEvent -= HandleOnGlobalEvent;

		foreach (var script in GameComponents)
		{
			if (script != null)
			{
				script.OnResult -= HandleOnResult;
			}
		}
	}

	void OnDestroy()
	{
	}

	public virtual void _Start()
    {
	}

	#endregion

	protected virtual void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
	}

	protected virtual void HandleOnResult(object sender, LogicEventArgs args)
	{
	}


	protected void SendEvent(LogicEventArgs args)
	{
		// The event is re-sent under a new name with an underscore prefix, keeping the same
		// argument array; for example "on_x" becomes "_on_x".
		Controller.DoGlobalEvent(this, new LogicEventArgs("_" + args.EventName, args.Args));
	}

	protected void SendActiveLogic(params object[] args)
	{
		if (Controller.Active != null)
		{
			Controller.Active.Do(args);
		}
	}

	protected void DoGlobalEvent(object sender, LogicEventArgs args)
	{
		Controller.DoGlobalEvent(sender, args);
	}


	void call(IGameComponent gc, MethodInfo mi, object[] input)
	{
		var parameters = mi.GetParameters();

		//Если аргументы метода модифицированны params, то упаковку в массив нужно сделать вручную

		var isParams = false;
		if (parameters.Length > 0)
		{
			// A params parameter is recognised by the ParamArrayAttribute on the last parameter.
			isParams = parameters[parameters.Length - 1].GetCustomAttributes(typeof(ParamArrayAttribute), false).Length > 0;
		}

		if (isParams)
		{
			//параметры, которые идут до params

			var lastIndex = parameters.Length - 1;
			var roughArgs = new object[parameters.Length];
			for (int i = 0; i < lastIndex; i++)
			{
				roughArgs[i] = input[i];
			}
			//то что пойдет в params

			var payloadType = parameters[lastIndex].ParameterType.GetElementType();
			// Example: for Foo(bool b, params string[] names) and input [true, "a", "b"],
			// lastIndex is 1 and the arguments become [true, string[] {"a", "b"}].
			var payload = Array.CreateInstance(payloadType, input.Length - lastIndex);
			for (int i = 0; i < payload.Length; i++)
			{
				payload.SetValue(input[i + lastIndex], i);
			}
			roughArgs[lastIndex] = payload;
			input = roughArgs;
		}
		//Вызов метода
		try
		{
			// Only MissingMethodException is rewrapped with the method, argument and type names;
			// other exceptions from Invoke propagate unchanged.
			mi.Invoke(gc, input);
		}
		catch (MissingMethodException ex)
		{
			throw new Exception(ex.Message + string.Format("Error call method:{2}.{0}({1}) from module  {3}; ", mi.Name, U.ToString(U.Map(input, (item) => {
				return string.Format("{0} ({1}), ", item.ToString(), item.GetType().Name );
			})), gc.GetType().Name, GetType().Name));
		}

	}

	/// <summary>
	/// Calls every public method with the given name on the selected components whatever its
	/// parameter count, so unlike DoMethod it does not filter overloads.
	/// </summary>
	public void Do(params object[] args)
	{
		var name = (string)args[0];
		var script_name = string.Empty;

		GetNameScript(ref name, ref script_name);

		foreach (var gc in GameComponents)
		{
			//Нужно вызывать только определенный скрипт
			if (script_name != string.Empty && script_name != gc.GetType().Name)
			{
				continue;
			}

			foreach (var mi in gc.GetType().GetMethods())
			{
				if (mi.Name == name)
				{
					//вызов метода
					call(gc, mi, U.RemoveFrom(args, 0, 1));
				}
			}
		}
	}

	public void DoMethod(params object[] args)
	{
		var name = (string)args[0];
		var script_name = string.Empty;
		//Получаем имя скрипта и метода, указанные через точку. Например dvg.stack 
		//dvg - имя скрипта, stack - имя метода
		GetNameScript(ref name, ref script_name);

		foreach (var gc in GameComponents)
		{
			//Нужно вызывать только определенный скрипт
			if (script_name != string.Empty && script_name != gc.GetType().Name)
			{
				continue;
			}

			foreach (var mi in gc.GetType().GetMethods())
			{
				// The parameter count must equal the number of arguments after the name, and a
				// params parameter counts as one; for example DoMethod("SetLogo", x) picks only
				// one-parameter SetLogo methods.
				if (mi.Name == name && mi.GetParameters().Length == args.Length - 1)
				{
					//вызов метода
					call(gc, mi, U.RemoveFrom(args, 0, 1));
				}
			}
		}
	}

	/// <summary>
	/// Splits "script.method" into its parts, so "dvg.stack" gives script "dvg" and name "stack".
	/// Only the first two segments are used, and a name without a dot leaves script empty so every
	/// component is searched.
	/// </summary>
	private void GetNameScript(ref string name, ref string script)
	{
		if (name.IndexOf(".") > -1)
		{
			string[] nms = name.Split('.');
			name = nms[1];
			script = nms[0];
		}
	}

}
