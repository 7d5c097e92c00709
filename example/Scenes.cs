using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using ru.evrevex.providers.network;

namespace Example
{
	/// <summary>
	/// The two scenes, built as the scene files would hold them. UI fields get blank objects.
	/// </summary>
	public static class Scenes
	{
		public const string Loader = "Loader";
		public const string Game = "Spades";

		public static void Register(Commands commands)
		{
			MainSettings.HOST = Environment.GetEnvironmentVariable("GINRUMMY_HOST") ?? "127.0.0.1";
			MainSettings.PORT = int.Parse(Environment.GetEnvironmentVariable("GINRUMMY_PORT") ?? "3000");
			SceneManager.Register(Loader, BuildLoader);
			SceneManager.Register(Game, () => BuildGame(commands));
			SceneManager.LoadScene(Loader);
		}

		static void BuildLoader()
		{
			Add<FBController>(new GameObject("FBApi"));
			Add<SceneLoaderController>(new GameObject("SceneLoader"));
		}

		static void BuildGame(Commands commands)
		{
			var main = new GameObject("GameMainLogic");
			// MainSettings comes first, as GameMainLogic reads it in its Awake.
			Add<MainSettings>(main, settings => settings.googleAnalytics = Add<GoogleAnalyticsV4>(new GameObject("GA")));
			commands.Attach(Add<GameMainLogic>(main, logic => logic.gameProducer = "Evrevex Inc.").Controller);

			Add<AFApiController>(new GameObject("AFApi"));
		}

		/// <summary>
		/// Adds a component with its fields set before its Awake, as a scene's are: the setup's,
		/// then blank objects in the UI fields still unset.
		/// </summary>
		public static T Add<T>(GameObject owner, Action<T> setup = null) where T : Component
		{
			return (T)Add(owner, typeof(T), 1, component => { if (setup != null) setup((T)component); });
		}

		static Component Add(GameObject owner, Type type, int depth, Action<Component> setup)
		{
			var active = owner.activeSelf;
			owner.SetActive(false);
			var component = owner.AddComponent(type);
			setup(component);
			Fill(component, depth);
			owner.SetActive(active);
			return component;
		}

		static void Fill(object component, int depth)
		{
			foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (field.GetValue(component) != null)
				{
					continue;
				}
				var type = field.FieldType;
				if (type.IsArray)
				{
					field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type == typeof(GameObject))
				{
					field.SetValue(component, new GameObject(field.Name));
				}
				else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth > 0)
				{
					field.SetValue(component, Add(new GameObject(field.Name), type, depth - 1, blank => { }));
				}
			}
		}
	}
}
