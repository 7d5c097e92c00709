// Stand-in for Unity IAP's UnityPurchasing and the app store behind it: a store that never takes money.
// Initialization succeeds with the configured products; every purchase the game starts is declined
// (OnPurchaseFailed, PaymentDeclined). Only a test's own call, StandInStore.CompletePurchaseForTest,
// makes the store answer paid.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener, builder.products.Select(d => new Product(d)).ToArray());
			StandInStore.current = store;
			Engine.Post(() => listener.OnInitialized(store, store));
		}
	}

	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal static StandInStore current;

		private readonly IStoreListener listener;
		private int lastTransaction;

		public ProductCollection products { get; private set; }

		internal StandInStore(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection(all);
		}

		// No payment is ever taken: the store declines.
		public void InitiatePurchase(Product product)
		{
			Debug.Log("[store] purchase of " + product.definition.id + " declined: no payment");
			Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T t ? t : default(T);
		}

		// Nothing was ever bought, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback)
		{
			Engine.Post(() => callback(true));
		}

		/// <summary>
		/// For tests only: the last initialized store completes a purchase of productId as paid,
		/// with the given receipt, and hands it to the listener's ProcessPurchase at once.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchaseForTest(string productId, string receipt)
		{
			var store = current;
			if (store == null)
				throw new InvalidOperationException("no store initialized");
			Product product = store.products.WithID(productId);
			if (product == null)
				throw new ArgumentException("unknown product " + productId);
			product.receipt = receipt;
			product.transactionID = "test-" + (++store.lastTransaction);
			return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
