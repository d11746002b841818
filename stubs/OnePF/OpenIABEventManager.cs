// Stand-in for OpenIAB's OpenIABEventManager (global namespace): raises the billing answers one frame after the call,
// as the store's messages to this object would.
using System;
using System.Collections.Generic;
using UnityEngine;
using OnePF;

public class OpenIABEventManager : MonoBehaviour
{
	/// <summary>
	/// Only five are ever raised here: billing supported, inventory found, purchase failed, consume
	/// succeeded, restore succeeded.
	/// </summary>
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	public static event Action<string> transactionRestoredEvent;
	public static event Action restoreSucceededEvent;
	public static event Action<string> restoreFailedEvent;
	public static event Action openIABDestroyedEvent;

	private static readonly Queue<Action> answers = new Queue<Action>();

	void Awake()
	{
		gameObject.name = GetType().ToString();
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		while (answers.Count > 0)
			answers.Dequeue()();
	}

	internal static void Answer(Action answer)
	{
		answers.Enqueue(answer);
	}

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void QueryInventorySucceeded(Inventory inventory)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(inventory);
	}

	internal static void PurchaseFailed(int errorCode, string message)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(errorCode, message);
	}

	internal static void ConsumePurchaseSucceeded(Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}

	internal static void RestoreSucceeded()
	{
		if (restoreSucceededEvent != null)
			restoreSucceededEvent();
	}
}
