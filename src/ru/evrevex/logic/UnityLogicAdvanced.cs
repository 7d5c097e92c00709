namespace ru.evrevex.logic
{
	/// <summary>
	/// Logic of an advanced controller. Do hands the whole args on by the prefix of the command
	/// name in args[0]: "btn_" to Btn, "end_" to End, "mod_" to Mod, "photon_" to Photon,
	/// "response_" to Response; any other name is dropped. A handler reads its payload from args[1].
	/// </summary>
	public class UnityLogicAdvanced : UnityLogicBase
	{
		public ILogicControllerAdvanced ParentAdvanced
		{
			get
			{
				return Parent as ILogicControllerAdvanced;
			}
		}

		public void DoGlobalEvent(string event_name, params object[] args)
		{
			ParentAdvanced.DoGlobalEvent(this, event_name, args);
		}

		public override void Do(params object[] args)
		{
			var name = (string)args[0];

			if (name.StartsWith("btn_"))
			{
				Btn(args);
			}
			else if (name.StartsWith("end_"))
			{
				End(args);
			}
			else if (name.StartsWith("mod_"))
			{
				Mod(args);
			}
			else if (name.StartsWith("photon_"))
			{
				Photon(args);
			}
			else if (name.StartsWith("response_"))
			{
				Response(args);
			}
		}

		public virtual void Btn(params object[] args)
		{
		}

		public virtual void End(params object[] args)
		{
		}

		public virtual void Mod(params object[] args)
		{
		}

		public virtual void Photon(params object[] args)
		{
		}

		public virtual void Response(params object[] args)
		{
		}
	}
}
