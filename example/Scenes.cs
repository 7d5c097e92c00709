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
			var fb = Object("FBApi");
			Add<FBController>(fb);
			var loader = Object("SceneLoader");
			Add<SceneLoaderController>(loader);
			Activate(fb, loader);
		}

		static void BuildGame(Commands commands)
		{
			var main = Object("GameMainLogic");
			// MainSettings comes first, as GameMainLogic reads it in its Awake.
			Add<MainSettings>(main, settings => settings.googleAnalytics = Add<GoogleAnalyticsV4>(Object("GA")));
			Add<GameMainLogic>(main, logic => logic.gameProducer = "Evrevex Inc.");

			var afapi = Object("AFApi");
			Add<AFApiController>(afapi);

			var photon = Object("Photon");
			Add<PunClient>(photon);
			Add<PhotonMultiplayerController>(photon);
			Add<PhotonMultiplayerAssigner>(photon);

			var oneSignal = Object("OneSignal");
			Add<OneSignalController>(oneSignal);
			Add<OneSignalAssigner>(oneSignal);

			var ads = Object("UnityAds");
			Add<UnityAdsController>(ads);
			Add<InterstitialAssigner>(ads);

			var sounds = Object("Sounds");
			Add<SoundsController>(sounds, s => { s.sounds = new[] { sounds.AddComponent<AudioSource>() }; s.musics = new[] { sounds.AddComponent<AudioSource>() }; });

			var shop = Object("Shop");
			Add<ShopView>(shop);
			Add<ShopAssigner>(shop);

			var social = Object("SocialOptions");
			Add<SocialOptionsController>(social);
			Add<OptionsAssigner>(social);
			// FBAssigner's own view is not created: OptionsAssigner already hands SocialOptionsController
			// the invites and requests, which a second assigner on it would send twice.
			var fbAssigner = Object("FBAssigner");
			Add<FBAssigner>(fbAssigner);

			Activate(main, main.GetComponent<MainSettings>().googleAnalytics.gameObject, afapi, photon, oneSignal, ads, sounds, shop, social, fbAssigner);
			commands.Attach(main.GetComponent<GameMainLogic>().Controller);
		}

		/// <summary>A scene object, inactive until the scene is built, as a scene file loads it.</summary>
		static GameObject Object(string name)
		{
			var owner = new GameObject(name);
			owner.SetActive(false);
			return owner;
		}

		/// <summary>Wakes the scene's objects in order, each with its components' fields set.</summary>
		static void Activate(params GameObject[] owners)
		{
			foreach (var owner in owners)
			{
				owner.SetActive(true);
			}
		}

		/// <summary>
		/// Adds a component to an inactive object, its fields set before its Awake: the setup's,
		/// then blank objects in the UI fields still unset.
		/// </summary>
		public static T Add<T>(GameObject owner, Action<T> setup = null) where T : Component
		{
			var component = owner.AddComponent<T>();
			if (setup != null)
			{
				setup(component);
			}
			Fill(component, 1);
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
					var blank = Object(field.Name);
					var part = blank.AddComponent(type);
					Fill(part, depth - 1);
					blank.SetActive(true);
					field.SetValue(component, part);
				}
			}
		}
	}
}
