/*
 * Wraps the OpenIAB plugin for in-app purchases, purchase restores and store price lookups. Init
 * loads the product table from resources, keyed by internal iap keys, along with cached store data
 * and a saved list of delivered purchases. On a device it also attaches event handlers, maps each
 * key to its store product id and starts billing setup. Store calls return at once, and their
 * results arrive later through the On* handlers, so static fields hold the state between a request
 * and its event: purchaseBusying, updatingPrice, queryInventoryFor, purchasingIapKey and the
 * pending callbacks. Only one purchase and one inventory query run at a time, and extra purchase
 * requests wait in a queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using OnePF;

namespace RalbeVex.Public
{
	/// <summary>
	/// Every member is static. Init must run first, because several lookups such as GetAllIapKeys
	/// and GetIapData index jsonNodeIAP without a null check.
	/// </summary>
	public class AY_IAPMgr
	{
		/// <summary>
		/// Result codes passed to purchase callbacks. The value 0 of PURCHASE_RESULT_SUCCESSED is
		/// also compared with the status field of the iOS receipt verification reply.
		/// </summary>
		public const int PURCHASE_RESULT_SUCCESSED = 0;
		public const int PURCHASE_RESULT_FAILED = 1;
		public const int PURCHASE_RESULT_CANCELED = 2;
		public const int PURCHASE_RESULT_BUSYING = 3;
		public const int PURCHASE_RESULT_ALREADY_DELIVERED = 4;
		public const int PURCHASE_RESULT_BILLING_UNAVAILABLE = 5;

		/// <summary>
		/// Reasons for an inventory query. UpdatePrice stores the reason in queryInventoryFor so
		/// that OnQueryInventorySucceeded and OnQueryInventoryFailed pick the matching follow-up.
		/// </summary>
		private const int QUERY_INVENTORY_FOR_START = 0;
		private const int QUERY_INVENTORY_FOR_RESUME = 1;
		private const int QUERY_INVENTORY_FOR_RESTORE = 2;
		private const int QUERY_INVENTORY_FOR_PURCHASE = 3;
		private const int QUERY_INVENTORY_FOR_CONSUME = 4;

		/// <summary>
		/// Each top-level key in this resource is an iap key. Its object holds store product ids
		/// and flags such as is_comsume and is_removeads.
		/// </summary>
		private const string IAPFilePath = "Data/iap";
		/// <summary>
		/// Saved JSON array of {purchase_time, iap_key} records for purchases already granted.
		/// IsPurchaseDelivered checks it so the same purchase is not granted twice.
		/// </summary>
		private const string deliveredIAPPath = "/delivered_iap.jsn";

		/// <summary>
		/// When true, Purchase, PurchaseSubscription and Restore show simulator dialogs instead of
		/// calling the store.
		/// </summary>
		public static bool isTestMode = false;

		/// <summary>
		/// Set only at the end of the device path of Init. In the editor Init returns early and
		/// this stays false.
		/// </summary>
		private static bool isInitialized = false;
		/// <summary>
		/// Set true by OnBillingSupported. UpdatePrice refuses to query while it is false, and on
		/// target type 2 the resume hook keeps retrying setup until it is true.
		/// </summary>
		private static bool isBillingAvailable = false;
		/// <summary>
		/// Stops InitOpenIAB from starting a second setup. It is cleared by OnBillingSupported or
		/// OnBillingNotSupported.
		/// </summary>
		private static bool setupBusying = false;

		private static Options options = null;
		/// <summary>
		/// Result of the last successful inventory query, or null before any query succeeds.
		/// </summary>
		private static Inventory inventory = null;

		/// <summary>
		/// Callback and key of the one purchase in flight. The callback field is set to null after
		/// each call so it fires at most once per purchase.
		/// </summary>
		private static Action<int> callbackPurchase;
		private static string purchasingIapKey;

		/// <summary>
		/// Purchase requests made while another was busy. CheckPurchaseList replays them in
		/// first-in, first-out order.
		/// </summary>
		private static List<PurchaseProduct> purchaseProductList = new List<PurchaseProduct>();
		private static bool updatingPrice = false;
		private static bool purchaseBusying = false;
		private static bool restoreBusying = false;
		/// <summary>
		/// callbackRestore serves the iOS restoreTransactions path. callbackRestoreFromInventory
		/// serves the restore path that runs through an inventory query.
		/// </summary>
		private static Action<bool> callbackRestore;
		private static Action<bool> callbackRestoreFromInventory;
		private static int queryInventoryFor;

		private class PurchaseProduct
		{
			public PurchaseProduct(string mIapKey, Action<int> mCallback)
			{
				iapKey = mIapKey;
				callback = mCallback;
			}

			public string iapKey { get; private set; }

			public Action<int> callback { get; private set; }
		}

		/// <summary>
		/// iapUpdateDatas holds store-fetched prices and descriptions, saved through AY_Data.
		/// GetIapData reads it before the static table.
		/// </summary>
		private static JSONNode jsonNodeIAP;
		private static JSONNode deliveredIAPJson;
		private static JSONNode iapUpdateDatas;

		/// <summary>
		/// MapSku sets this to the store-specific field name. GetKeyByProductId and the iOS receipt
		/// product check use it.
		/// </summary>
		private static string productIdField = string.Empty;
		/// <summary>
		/// Counts items granted during a restore. A count of zero turns the result dialog into
		/// "Nothing to restore."
		/// </summary>
		private static int restoreItemCount = 0;

		public static void Init()
		{
			googlePublicKey = AY_Data.GetString("appcfg", "google_key", string.Empty);
			// The data loads before the editor check, so the product lookups also work in the
			// editor.
			jsonNodeIAP = JSONNode.Parse(AY_File.ReadFromResources(IAPFilePath));

			iapUpdateDatas = AY_Data.GetJsonNode("iap");
			AY_Debug.Log("AY_IAPMgr: iapUpdateDatas\n" + iapUpdateDatas.ToString());

			string deliveredJsonDataStr = AY_File.ReadFromFile(deliveredIAPPath);
			// A missing or empty file is treated as an empty delivered list.
			if (string.IsNullOrEmpty(deliveredJsonDataStr)) deliveredJsonDataStr = "[]";
			deliveredIAPJson = JSONNode.Parse(deliveredJsonDataStr);

			if (AY_Utils.isEditor())
			{
				return;
			}

			// Adds a GameObject carrying OpenIABEventManager when the lookup finds none. The
			// static events subscribed in AddEvent belong to this type.
			if (GameObject.Find(typeof(OpenIABEventManager).ToString()) == null)
			{
				new GameObject("OpenIABEventManager", typeof(OpenIABEventManager));
			}

			// Handlers are attached before InitOpenIAB so that the setup result reaches
			// OnBillingSupported or OnBillingNotSupported.
			AddEvent();
			MapSku();
			InitOpenIAB();

			// On resume (pauseStatus false) for target type 2, retries billing setup if no setup
			// is running and billing never became available.
			Action<bool> iapPauseStatusChanged = (pauseStatus) =>
			{
				if (!pauseStatus)
				{
					if (AY_Utils.GetTargetType() == 2 && !setupBusying && !isBillingAvailable)
					{
						InitOpenIAB();
					}
				}
			};
			Private.AY_Helper.AddOnSystem(iapPauseStatusChanged);

			Private.AY_Helper.AddOnSystem(OnSystemCall);

			isInitialized = true;
		}

		public static bool IsPurchaseBusying()
		{
			return purchaseBusying;
		}

		public static IEnumerable<string> GetAllIapKeys()
		{
			return jsonNodeIAP.Keys;
		}

		/// <summary>
		/// A product counts as consumable only when is_comsume equals 1. A missing product or field
		/// gives false, so unknown products are treated as non-consumable.
		/// </summary>
		public static bool IsConsumable(string iapKey)
		{
			if (jsonNodeIAP != null && jsonNodeIAP[iapKey]["is_comsume"] != null)
			{
				return jsonNodeIAP[iapKey]["is_comsume"].AsInt == 1;
			}

			return false;
		}

		/// <summary>
		/// With a category, returns that field's string value. Without one, returns the whole
		/// product object as JSON text. Returns an empty string when nothing is found.
		/// </summary>
		public static string GetIapConstData(string iapKey, string category = null)
		{
			string value = string.Empty;

			if (category != null)
			{
				if (jsonNodeIAP != null && jsonNodeIAP[iapKey][category] != null)
				{
					value = jsonNodeIAP[iapKey][category].Value;
				}
			}
			else
			{
				if (jsonNodeIAP != null && jsonNodeIAP[iapKey] != null)
				{
					value = jsonNodeIAP[iapKey].ToString();
				}
			}

			return value;
		}

		/// <summary>
		/// Prefers the store value, such as "price" after a successful query, then falls back to
		/// the static table. Returns null when neither has the field.
		/// </summary>
		public static string GetIapData(string iapKey, string category)
		{
			if (iapUpdateDatas != null && iapUpdateDatas[iapKey][category] != null)
			{
				return iapUpdateDatas[iapKey][category].Value;
			}

			if (jsonNodeIAP[iapKey][category] == null) return null;
			return jsonNodeIAP[iapKey][category].Value;
		}

		/// <summary>
		/// Starts an inventory query for every iap key. Only one query may run at a time, and none
		/// runs before billing is available.
		/// </summary>
		public static void UpdatePrice(int mQueryFor, Action<bool> mCallbackRestoreFromInventory = null)
		{
			AY_Debug.Log("AY_Iap UpdatePrice: " + mQueryFor);

			if (updatingPrice || !isBillingAvailable)
			{
				AY_Debug.LogError("AY_Iap previous update_price isn't finished.");

				// A rejected restore request gets false and a failure dialog, but only when a
				// callback was supplied. A rejected purchase query fails the purchase in flight.
				// Other rejected reasons are dropped silently.
				if (mQueryFor == QUERY_INVENTORY_FOR_RESTORE)
				{
					if (mCallbackRestoreFromInventory != null)
					{
						mCallbackRestoreFromInventory.Invoke(false);
						NotificationRestoreResult(1);
						AY_GTA.TrackeventIapRestoreEnd(false, "query invertory busying");
					}
				}
				else if (mQueryFor == QUERY_INVENTORY_FOR_PURCHASE)
				{
					if (purchaseBusying)
					{
						OnPurchaseFailed(-1, "AY_Iap previous update_price isn't finished.");
					}
				}

				return;
			}

			// Cleared at the end of OnQueryInventorySucceeded or OnQueryInventoryFailed.
			updatingPrice = true;
			queryInventoryFor = mQueryFor;

			if (queryInventoryFor == QUERY_INVENTORY_FOR_RESTORE)
			{
				callbackRestoreFromInventory = mCallbackRestoreFromInventory;
			}

			OpenIAB.queryInventory(jsonNodeIAP.Keys.ToArray());
		}

		/// <summary>
		/// Same flow as Purchase, but asks the store for a subscription.
		/// </summary>
		public static void PurchaseSubscription(string iapKey, Action<int> callback)
		{
			if (isTestMode)
			{
				PurchaseSimulator(iapKey, callback);
				return;
			}

			// The caller's callback runs later, once CheckPurchaseList starts this request after
			// the current purchase ends.
			if (purchaseBusying)
			{
				AY_Debug.Log("AY_Iap Previous purchase isn't finished.");
				purchaseProductList.Add(new PurchaseProduct(iapKey, callback));
				return;
			}

			AY_Debug.Log("AY_Iap PurchaseSubscription: " + iapKey);

			// This state stays set until OnPurchaseSucceeded or OnPurchaseFailed releases it.
			purchaseBusying = true;
			purchasingIapKey = iapKey;
			callbackPurchase = callback;

			AY_GTA.TrackeventIapBegin(iapKey, GetItemInfo(iapKey), "purchase");

			OpenIAB.purchaseSubscription(iapKey, string.Empty);
		}

		public static void Purchase(string iapKey, Action<int> callback)
		{
			if (isTestMode)
			{
				PurchaseSimulator(iapKey, callback);
				return;
			}

			if (purchaseBusying)
			{
				AY_Debug.Log("AY_Iap Previous purchase isn't finished.");
				purchaseProductList.Add(new PurchaseProduct(iapKey, callback));
				return;
			}

			AY_Debug.Log("AY_Iap Purchase: " + iapKey);

			purchaseBusying = true;
			purchasingIapKey = iapKey;
			callbackPurchase = callback;

			AY_GTA.TrackeventIapBegin(iapKey, GetItemInfo(iapKey), "purchase");

			OpenIAB.purchaseProduct(iapKey, string.Empty);
		}

		/// <summary>
		/// Runs the purchase flow with a three-button dialog instead of the store. Each button
		/// calls the callback once, clears purchaseBusying and drains the queue. Success runs only
		/// Deliver. It does not call AY_ItemMgr and writes no delivered record.
		/// </summary>
		private static void PurchaseSimulator(string iapKey, Action<int> callback)
		{
			if (purchaseBusying)
			{
				AY_Debug.Log("AY_Iap Previous purchase isn't finished.");
				purchaseProductList.Add(new PurchaseProduct(iapKey, callback));
				return;
			}

			AY_Debug.Log("AY_Iap Purchase: " + iapKey);

			purchaseBusying = true;
			purchasingIapKey = iapKey;
			callbackPurchase = callback;

			AY_GTA.TrackeventIapBegin(iapKey, GetItemInfo(iapKey), "purchase");

			Action successAction = () =>
			{
				if (callbackPurchase != null)
				{
					callbackPurchase(PURCHASE_RESULT_SUCCESSED);
					callbackPurchase = null;
				}

				Deliver(iapKey);

				AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", "simulator click true", string.Empty);

				purchaseBusying = false;
				CheckPurchaseList();
			};

			Action failAction = () =>
			{
				if (callbackPurchase != null)
				{
					callbackPurchase(PURCHASE_RESULT_FAILED);
					callbackPurchase = null;
				}

				AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", string.Empty, "simulator click false");

				purchaseBusying = false;
				CheckPurchaseList();
			};

			Action cancelAction = () =>
			{
				if (callbackPurchase != null)
				{
					callbackPurchase(PURCHASE_RESULT_CANCELED);
					callbackPurchase = null;
				}

				AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", string.Empty, "simulator click cancel");

				purchaseBusying = false;
				CheckPurchaseList();
			};

			AY_Utils.OpenAlertDialog("Purchase simulator", "purchase " + iapKey,
									 "Success", "Fail", "Cancel", successAction, failAction, cancelAction);
		}

		/// <summary>
		/// Consumes every owned product in the cached inventory, whatever its is_comsume flag. It
		/// only acts after Init, after a successful query and on target type 2.
		/// </summary>
		public static void RestAllUnConsumableProduct()
		{
			if (!isInitialized || inventory == null || AY_Utils.GetTargetType() != 2)
			{
				return;
			}

			foreach (string sku in inventory.GetAllOwnedSkus())
			{
				OpenIAB.consumeProduct(inventory.GetPurchase(sku));
			}
		}

		/// <summary>
		/// Test mode grants every non-consumable through a dialog. Otherwise target type 1 asks the
		/// store to restore transactions, and other targets restore from an inventory query.
		/// </summary>
		public static void Restore(Action<bool> callback)
		{
			if (isTestMode)
			{
				AY_Utils.OpenAlertDialog("Restore simulator", "Restore all unconsumable products? ",
										 "Success", "Failed", () =>
				{
					if (jsonNodeIAP != null)
					{
						foreach (string iapKey in jsonNodeIAP.Keys)
						{
							if (!IsConsumable(iapKey))
							{
								AY_ItemMgr.ResoreItem(iapKey);
								Deliver(iapKey);
							}
						}

					}

					if (callback != null)
					{
						callback(true);
					}
				}, () =>
				{
					if (callback != null)
					{
						callback(false);
					}
				});
			}
			else
			{
				if (AY_Utils.GetTargetType() == 1)
				{
					RestoreForIOS(callback);
				}
				else
				{
					RestoreFromQueryInventory(callback);
				}
			}
		}

		private static void ConsumeProduct(Purchase purchase)
		{
			OpenIAB.consumeProduct(purchase);
		}

		/// <summary>
		/// Items are granted one by one in OnTransactionRestored. The run ends in
		/// OnRestoreSucceeded or OnRestoreFailed, which also clear restoreBusying.
		/// </summary>
		private static void RestoreForIOS(Action<bool> callback)
		{
			if (restoreBusying)
			{
				AY_Debug.Log("AY_Iap Previous restore isn't finished.");
				callback(false);
				return;
			}

			AY_Debug.Log("AY_Iap Restore");

			restoreBusying = true;
			restoreItemCount = 0;
			callbackRestore = callback;

			OpenIAB.restoreTransactions();

			AY_GTA.TrackeventIapRestoreBegin();
		}

		/// <summary>
		/// With a cached inventory, grants every owned non-consumable right away. Without one, it
		/// starts a RESTORE query, and OnQueryInventorySucceeded finishes the work.
		/// </summary>
		private static void RestoreFromQueryInventory(Action<bool> callback)
		{
			AY_Debug.Log("AY_Iap RestoreFromQueryInventory");

			AY_GTA.TrackeventIapRestoreBegin();

			restoreItemCount = 0;

			if (inventory != null)
			{
				foreach (string sku in inventory.GetAllOwnedSkus())
				{
					if (!IsConsumable(sku))
					{
						restoreItemCount++;
						AY_ItemMgr.ResoreItem(sku);
						Deliver(sku);
					}
				}

				// The callback runs before the result dialog. A zero count gives result 2,
				// "Nothing to restore."
				callback(true);

				int res = 0;
				if (restoreItemCount <= 0)
				{
					res = 2;
				}

				NotificationRestoreResult(res);
				AY_GTA.TrackeventIapRestoreEnd(true, string.Empty);
			}
			else
			{
				UpdatePrice(QUERY_INVENTORY_FOR_RESTORE, callback);
				AY_GTA.TrackeventIapUpdate();
			}
		}

		/// <summary>
		/// Refreshes store data on resume when the last refresh is old enough.
		/// </summary>
		private static void OnSystemCall(bool pauseStatus)
		{
			if (pauseStatus)
			{
				//pause
			}
			else
			{
				if (!purchaseBusying && !updatingPrice)
				{
					Action query = () =>
					{
						// The busy flags are checked again because a purchase or query may have
						// started during the 0.5 second delay.
						if (!purchaseBusying && !updatingPrice)
						{
							string lastUpdate = AY_Data.GetString("sys", "iap_update_time", string.Empty);
							// Refreshes when no time is stored or the last one is over 600 seconds
							// old. Example: a time of 12:00:00 and a resume at 12:08 give 480
							// seconds, so no query runs; a resume at 12:11 gives 660 seconds, so a
							// RESUME query runs.
							if (string.IsNullOrEmpty(lastUpdate) ||
								(DateTime.UtcNow - DateTime.Parse(lastUpdate)).TotalSeconds > 600)
							{
								UpdatePrice(QUERY_INVENTORY_FOR_RESUME);
							}
						}
					};

					Private.AY_Helper.PerformWithDelay(0.5f, query, 1);
				}
			}
		}

		/// <summary>
		/// The only effect here is the remove-ads flag. Granting items is done separately through
		/// AY_ItemMgr.ResoreItem. The flag is written only when it is not already 1, but the banner
		/// is hidden on every call.
		/// </summary>
		private static void Deliver(string iapKey)
		{
			if (jsonNodeIAP[iapKey]["is_removeads"] != null && jsonNodeIAP[iapKey]["is_removeads"].AsInt == 1)
			{
				if (AY_Data.GetInt("sys", "is_removeads", 0) != 1)
				{
					AY_Data.SetInt("sys", "is_removeads", 1, true);
				}


				AY_AdsUtils.HideADBanner(false);
			}
		}

		/// <summary>
		/// A linear scan where a record matches only when both the time string and the key are
		/// equal. The Google and target 3 paths pass PurchaseTime text, and the iOS path passes
		/// TransactionId in the same field.
		/// </summary>
		private static bool IsPurchaseDelivered(string purchaseTime, string iapKey)
		{
			if (deliveredIAPJson == null || deliveredIAPJson.Count <= 0)
			{
				return false;
			}

			foreach (JSONNode purchaseNode in deliveredIAPJson.Childs)
			{
				if (purchaseNode["purchase_time"].Value == purchaseTime && purchaseNode["iap_key"].Value == iapKey)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reloads the list from the file if it was never loaded and stores nulls as empty strings.
		/// It rewrites the whole file on each call and does no duplicate check, so callers check
		/// IsPurchaseDelivered first where needed.
		/// </summary>
		private static void AddPurchaseDelivered(string purchaseTime, string iapKey)
		{
			if (deliveredIAPJson == null)
			{
				string deliveredJsonDataStr = AY_File.ReadFromFile(deliveredIAPPath);
				if (string.IsNullOrEmpty(deliveredJsonDataStr))
				{
					deliveredJsonDataStr = "[]";
				}
				deliveredIAPJson = JSONNode.Parse(deliveredJsonDataStr);
			}

			JSONNode purchaseNode = JSONNode.Parse("{}");
			purchaseNode["purchase_time"] = (purchaseTime == null ? string.Empty : purchaseTime);
			purchaseNode["iap_key"] = (iapKey == null ? string.Empty : iapKey);

			deliveredIAPJson.Add(purchaseNode);

			AY_File.WriteToFile(deliveredIAPPath, deliveredIAPJson.ToString(), true);
		}

		/// <summary>
		/// Reverse lookup that returns the first iap key whose given field equals value. Returns an
		/// empty string when none matches, unlike GetKeyByProductId, which returns null.
		/// </summary>
		private static string GetiapKeyFromKey(string key, string value)
		{
			string retValue = string.Empty;
			foreach (string iapKey in jsonNodeIAP.Keys)
			{
				if (jsonNodeIAP[iapKey][key] != null && jsonNodeIAP[iapKey][key].Value == value)
				{
					return iapKey;
				}
			}

			return retValue;
		}

		/// <summary>
		/// Called after each purchase finishes, once purchaseBusying is already false, so the
		/// oldest queued request starts at once through Purchase before it leaves the queue.
		/// </summary>
		private static void CheckPurchaseList()
		{
			if (purchaseProductList != null && purchaseProductList.Count > 0)
			{
				Purchase(purchaseProductList[0].iapKey, purchaseProductList[0].callback);
				purchaseProductList.RemoveAt(0);
			}
		}

		private static void GotoAddGoogleAccount()
		{
			string title = "Add Account";
			string message = "Please sign in your Google Account before purchase.";
			string positiveText = "Login";
			string negativeText = "Cancel";

			Action positiveAction = () =>
			{
				Private.AY_Android.GotoAddGoogleAccount();
			};

			AY_Utils.OpenAlertDialog(title, message, positiveText, negativeText, positiveAction, null);
		}

		private static string googlePublicKey = string.Empty;
		/// <summary>
		/// An immediate START query loads prices and grants purchases that were paid but never
		/// granted.
		/// </summary>
		private static void OnBillingSupported()
		{
			setupBusying = false;
			isBillingAvailable = true;

			UpdatePrice(QUERY_INVENTORY_FOR_START);

			AY_Debug.Log("AY_Iap OnBillingSupported");
		}

		/// <summary>
		/// isBillingAvailable is left unchanged, so the target type 2 resume hook in Init tries
		/// setup again.
		/// </summary>
		private static void OnBillingNotSupported(string error)
		{
			setupBusying = false;

			AY_Debug.Log("AY_Iap OnBillingNotSupported: " + error);
		}

		private static void OnQueryInventorySucceeded(Inventory inventory)
		{
			AY_Debug.Log("AY_Iap Query inventory succeeded: " + inventory);

			// Cached for the restore paths and RestAllUnConsumableProduct.
			AY_IAPMgr.inventory = inventory;

			foreach (SkuDetails details in inventory.GetAllAvailableSkus())
			{
				// Each returned sku's node is replaced outright, which drops any field not set
				// again below. The save time feeds the 600-second check in OnSystemCall.
				iapUpdateDatas[details.Sku] = JSONNode.Parse("{}");
				if (details.Price != null)
				{
					string localizedPrice = details.Price;
					iapUpdateDatas[details.Sku]["localized_price"] = localizedPrice;
				}

				iapUpdateDatas[details.Sku]["price"] = details.PriceValue;
				iapUpdateDatas[details.Sku]["description"] = details.Description;
			}

			AY_Data.SetJsonNode("iap", iapUpdateDatas, true);
			AY_Data.SetString("sys", "iap_update_time", DateTime.UtcNow.ToString(), true);

			// START and RESUME grant purchases the store reports but the game never granted. This
			// runs only on target types 2 and 3.
			if (queryInventoryFor == QUERY_INVENTORY_FOR_START || queryInventoryFor == QUERY_INVENTORY_FOR_RESUME)
			{
				int deliverItemCount = 0;

				if (AY_Utils.GetTargetType() == 2 || AY_Utils.GetTargetType() == 3)
				{
					List<Purchase> consumablePurchase = new List<Purchase>();
					List<Purchase> unconsumablePurchase = new List<Purchase>();

					foreach (string sku in inventory.GetAllOwnedSkus())
					{
						if (IsConsumable(sku))
						{
							consumablePurchase.Add(inventory.GetPurchase(sku));
						}
						else
						{
							unconsumablePurchase.Add(inventory.GetPurchase(sku));
						}
					}

					// Sorted by ascending purchase time, so older consumables are granted first.
					consumablePurchase.Sort((Purchase x, Purchase y) =>
					{
						return x.PurchaseTime.CompareTo(y.PurchaseTime);
					});

					foreach (Purchase purchase in consumablePurchase)
					{
						// An ungranted consumable is granted, recorded and tracked. Every owned
						// consumable is then consumed, whether or not it was granted here.
						if (!IsPurchaseDelivered(purchase.PurchaseTime.ToString(), purchase.Sku))
						{
							deliverItemCount++;
							AY_ItemMgr.ResoreItem(purchase.Sku);
							AddPurchaseDelivered(purchase.PurchaseTime.ToString(), purchase.Sku);
							Deliver(purchase.Sku);

							string tsJson = string.Empty;
							if (AY_Utils.GetTargetType() == 2)
							{
								tsJson = purchase.OriginalJson;
							}
							else if (AY_Utils.GetTargetType() == 3)
							{
								tsJson = purchase.Serialize();
							}

							AY_GTA.TrackeventIapRestoreDone(purchase.Sku, true, true, tsJson);
						}

						ConsumeProduct(purchase);
					}

					foreach (Purchase purchase in unconsumablePurchase)
					{
						// A non-consumable is granted again only when its item count is zero, so
						// an item lost locally comes back without being doubled.
						if (AY_ItemMgr.GetItemCount(purchase.Sku) <= 0)
						{
							AY_ItemMgr.ResoreItem(purchase.Sku);
							Deliver(purchase.Sku);

							string tsJson = string.Empty;
							if (AY_Utils.GetTargetType() == 2)
							{
								tsJson = purchase.OriginalJson;
							}
							else if (AY_Utils.GetTargetType() == 3)
							{
								tsJson = purchase.Serialize();
							}

							AY_GTA.TrackeventIapRestoreDone(purchase.Sku, true, false, tsJson);
						}
					}

				}

				// Only consumables add to this count, so the arrival dialog never appears for
				// non-consumables.
				if (deliverItemCount > 0)
				{
					string title = "Purchase";
					string message = "Purchased items arrived. Enjoy this game!";
					string positiveText = "OK";

					AY_Utils.OpenAlertDialog(title, message, positiveText, null);
				}
			}
			else if (queryInventoryFor == QUERY_INVENTORY_FOR_RESTORE)
			{
				// Unlike the START path, this grants every owned non-consumable without checking
				// its item count.
				if (callbackRestoreFromInventory != null)
				{
					restoreItemCount = 0;
					foreach (string sku in AY_IAPMgr.inventory.GetAllOwnedSkus())
					{
						if (!IsConsumable(sku))
						{
							restoreItemCount++;
							AY_ItemMgr.ResoreItem(sku);
							Deliver(sku);

							string tsJson = string.Empty;
							if (AY_Utils.GetTargetType() == 2)
							{
								tsJson = AY_IAPMgr.inventory.GetPurchase(sku).OriginalJson;
							}
							else if (AY_Utils.GetTargetType() == 3)
							{
								tsJson = AY_IAPMgr.inventory.GetPurchase(sku).Serialize();
							}

							AY_GTA.TrackeventIapRestoreDone(sku, false, false, tsJson);
						}
					}

					callbackRestoreFromInventory(true);
					// Cleared so a later query cannot call the restore callback a second time.
					callbackRestoreFromInventory = null;

					int res = 0;
					if (restoreItemCount <= 0)
					{
						res = 2;
					}

					NotificationRestoreResult(res);
					AY_GTA.TrackeventIapRestoreEnd(true, string.Empty);
				}
			}
			else if (queryInventoryFor == QUERY_INVENTORY_FOR_PURCHASE)
			{
				// Reached from OnOpenIABDestroyed. It looks up purchasingIapKey in the fresh
				// inventory and takes the normal success path if the purchase is there, or fails
				// the purchase if not.
				if (purchaseBusying)
				{
					string iapKey = purchasingIapKey;
					Purchase purchase = AY_IAPMgr.inventory.GetPurchase(iapKey);
					if (purchase != null)
					{
						OnQueryInventoryPurchaseSucceeded(purchase);
					}
					else
					{
						OnPurchaseFailed(-1, "No purchase in inventory!");
					}
				}
			}
			else if (queryInventoryFor == QUERY_INVENTORY_FOR_CONSUME)
			{
				// Follows an error code 7 on a consumable. Only consumables already in the
				// delivered list are consumed, so unrecorded ones stay owned for the next START or
				// RESUME grant.
				foreach (Purchase purchase in inventory.GetAllPurchases())
				{
					if (IsConsumable(purchase.Sku))
					{
						if (IsPurchaseDelivered(purchase.PurchaseTime.ToString(), purchase.Sku))
						{
							ConsumeProduct(purchase);
						}
					}
				}
			}

			// Cleared only after the branch work, so an UpdatePrice call made inside a branch is
			// rejected as busy.
			updatingPrice = false;
		}

		/// <summary>
		/// Only RESTORE and PURCHASE report the failure. START, RESUME and CONSUME failures just
		/// clear the flag and keep the old inventory.
		/// </summary>
		private static void OnQueryInventoryFailed(string error)
		{
			AY_Debug.Log("AY_Iap OnQueryInventoryFailed: " + error);

			if (queryInventoryFor == QUERY_INVENTORY_FOR_RESTORE)
			{
				if (callbackRestoreFromInventory != null)
				{
					callbackRestoreFromInventory(false);
					callbackRestoreFromInventory = null;
					NotificationRestoreResult(1);
					AY_GTA.TrackeventIapRestoreEnd(false, error);
				}
			}
			else if (queryInventoryFor == QUERY_INVENTORY_FOR_PURCHASE)
			{
				if (purchaseBusying)
				{
					OnPurchaseFailed(-1, "Query inventory for purchase failed.");
				}
			}

			updatingPrice = false;
		}

		private static void OnPurchaseSucceeded(Purchase purchase)
		{
			AY_Debug.Log("AY_Iap OnPurchaseSucceeded: " + purchase.Serialize());

			if (AY_Utils.GetTargetType() == 1)
			{
				// callbackPurchase is passed as an argument because the handlers may call it after
				// the field is cleared below. iOS verification, for example, finishes after a
				// network request.
				OnPurchaseSucceededIOS(purchase, callbackPurchase);
			}
			else if (AY_Utils.GetTargetType() == 2)
			{
				OnPurchaseSucceededGoogle(purchase, callbackPurchase);
			}
			else if (AY_Utils.GetTargetType() == 3)
			{
				OnPurchaseSucceededAmazon(purchase, callbackPurchase);
			}

			// On any other target type, this only releases the purchase and drains the queue.
			purchaseBusying = false;
			callbackPurchase = null;
			CheckPurchaseList();
		}

		private static void OnPurchaseSucceededIOS(Purchase purchase, Action<int> action)
		{
			// Maps the store sku back to an iap key through iap_id_apple.
			string iapKey = GetiapKeyFromKey("iap_id_apple", purchase.Sku);
			if (action != null)
			{
				if (!IsPurchaseDelivered(purchase.TransactionId, iapKey))
				{
					Action<int> iapVerifyAction = (int iapStatus) =>
					{
						// Verification status 0 means a new purchase and 2 means the purchase date
						// differs from the original date. The delivered check runs again because
						// the reply arrives later, and the same transaction may be recorded by
						// then.
						if ((iapStatus == 0 || iapStatus == 2) && !IsPurchaseDelivered(purchase.TransactionId, iapKey))
						{
							action(AY_IAPMgr.PURCHASE_RESULT_SUCCESSED);

							Deliver(iapKey);
							AddPurchaseDelivered(purchase.TransactionId, iapKey);
						}
						else
						{
							action(AY_IAPMgr.PURCHASE_RESULT_FAILED);
						}

						if (iapStatus == 0)
						{
							AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 1, "purchase", purchase.Receipt, string.Empty);
						}
						else if (iapStatus == 1)
						{
							AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", purchase.Receipt, "verify failed");
						}
						else if (iapStatus == 2)
						{
							AY_GTA.TrackeventIapRestoreDone(iapKey, false, false, purchase.Receipt);
						}
					};

					IapPurchaseVerifyIOS(purchase, iapVerifyAction);
				}
				else
				{
					action(AY_IAPMgr.PURCHASE_RESULT_ALREADY_DELIVERED);
					AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", purchase.Receipt, "already delivered");
				}
			}
			else
			{
				// With no caller callback, a verified purchase is granted here through AY_ItemMgr
				// and announced with the arrival dialog.
				if (!IsPurchaseDelivered(purchase.TransactionId, iapKey))
				{
					Action<int> iapVerifyAction = (int iapStatus) =>
					{
						if ((iapStatus == 0 || iapStatus == 2) && !IsPurchaseDelivered(purchase.TransactionId, iapKey))
						{
							AY_ItemMgr.ResoreItem(iapKey);
							Deliver(iapKey);
							AddPurchaseDelivered(purchase.TransactionId, iapKey);

							string title = "Purchase";
							string message = "Purchased items arrived. Enjoy this game!";
							string positiveText = "OK";

							AY_Utils.OpenAlertDialog(title, message, positiveText, null);

							AY_GTA.TrackeventIapRestoreDone(iapKey, false, false, purchase.Receipt);
						}
					};

					IapPurchaseVerifyIOS(purchase, iapVerifyAction);
				}
			}

			// The purchase is consumed right away, before the verification reply arrives.
			ConsumeProduct(purchase);
		}

		/// <summary>
		/// Signature verification in IapPurchaseVerifyGoogle is synchronous, so the callback has
		/// run before the consumable check below.
		/// </summary>
		private static void OnPurchaseSucceededGoogle(Purchase purchase, Action<int> action)
		{
			string iapKey = purchase.Sku;

			Action<bool> iapVerifyAction = (bool isSuccess) =>
			{
				if (isSuccess)
				{
					if (action != null)
					{
						action(AY_IAPMgr.PURCHASE_RESULT_SUCCESSED);
					}

					Deliver(purchase.Sku);

					AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 1, "purchase", purchase.OriginalJson, string.Empty);
				}
				else
				{
					if (action != null)
					{
						action(AY_IAPMgr.PURCHASE_RESULT_FAILED);
					}

					AY_GTA.TrackeventIapEnd(iapKey, GetItemInfo(iapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), "verify failed");
				}
			};

			IapPurchaseVerifyGoogle(purchase, iapVerifyAction);

			// Consumables are recorded as delivered and consumed, so a later START or RESUME scan
			// does not grant them again.
			if (IsConsumable(purchase.Sku))
			{
				AddPurchaseDelivered(purchase.PurchaseTime.ToString(), iapKey);
				ConsumeProduct(purchase);
			}
		}

		/// <summary>
		/// Reports success with no verification, then records and consumes the purchase without
		/// checking is_comsume.
		/// </summary>
		private static void OnPurchaseSucceededAmazon(Purchase purchase, Action<int> action)
		{
			string iapKey = purchase.Sku;

			if (action != null)
			{
				action(AY_IAPMgr.PURCHASE_RESULT_SUCCESSED);
			}

			Deliver(iapKey);

			AddPurchaseDelivered(purchase.PurchaseTime.ToString(), iapKey);
			ConsumeProduct(purchase);

			AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(iapKey), 1, "purchase", purchase.OriginalJson, string.Empty);
		}

		/// <summary>
		/// Handles a purchase found by the PURCHASE query, and only on target type 2. The
		/// IsPurchaseDelivered check stops a second record with the same time and key from being
		/// added.
		/// </summary>
		private static void OnQueryInventoryPurchaseSucceeded(Purchase purchase)
		{
			AY_Debug.Log("AY_Iap OnQueryInventoryPurchaseSucceeded: " + purchase.Serialize());

			if (AY_Utils.GetTargetType() == 2)
			{
				OnPurchaseSucceeded(purchase);

				if (IsConsumable(purchase.Sku))
				{
					if (!IsPurchaseDelivered(purchase.PurchaseTime.ToString(), purchase.Sku))
					{
						AddPurchaseDelivered(purchase.PurchaseTime.ToString(), purchase.Sku);
					}

					ConsumeProduct(purchase);
				}
			}
		}

		/// <summary>
		/// Maps store errors to result codes.
		/// </summary>
		private static void OnPurchaseFailed(int errorCode, string errorMessage)
		{
			AY_Debug.Log("AY_Iap OnPurchaseFailed: " + errorCode + " " + errorMessage);

			// Cancellation means a message containing "cancel" in any case on type 1, code -1005
			// on type 2, or code 6 on type 3. Internal callers pass -1 with their own message,
			// which matches none of these and ends as PURCHASE_RESULT_FAILED.
			if ((AY_Utils.GetTargetType() == 1 && errorMessage.ToLower().Contains("cancel")) ||
				(AY_Utils.GetTargetType() == 2 && errorCode == -1005) ||
				(AY_Utils.GetTargetType() == 3 && errorCode == 6))
			{
				if (callbackPurchase != null)
				{
					callbackPurchase(PURCHASE_RESULT_CANCELED);
					callbackPurchase = null;
				}

				AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
			}
			else
			{
				if (AY_Utils.GetTargetType() == 2 || AY_Utils.GetTargetType() == 3)
				{
					// For a consumable, code 7 fails the purchase and starts a CONSUME query. For
					// a non-consumable, it offers a free grant through a dialog.
					if (errorCode == 7)
					{
						if (IsConsumable(purchasingIapKey))
						{
							if (callbackPurchase != null)
							{
								callbackPurchase(PURCHASE_RESULT_FAILED);
								callbackPurchase = null;
							}

							UpdatePrice(QUERY_INVENTORY_FOR_CONSUME);

							AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
						}
						else
						{
							string title = "Free Purchase";
							string message = "You've already purchased this item. Would you like to get it for free now?";
							string positiveText = "OK";
							string negativeText = "Cancel";

							// The dialog actions read callbackPurchase and purchasingIapKey when a
							// button is tapped, not when the dialog opens.
							Action positiveAction = () =>
							{
								if (callbackPurchase != null)
								{
									callbackPurchase(PURCHASE_RESULT_SUCCESSED);
									callbackPurchase = null;
								}

								AY_GTA.TrackeventIapRestoreDone(purchasingIapKey, false, false, "Item already have");

								Deliver(purchasingIapKey);
							};

							Action negativeAction = () =>
							{
								if (callbackPurchase != null)
								{
									callbackPurchase(PURCHASE_RESULT_CANCELED);
									callbackPurchase = null;
								}

								AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
							};

							AY_Utils.OpenAlertDialog(title, message, positiveText, negativeText, positiveAction, negativeAction);
						}
					}
					else if (AY_Utils.GetTargetType() == 2 && errorCode == 3)
					{
						if (callbackPurchase != null)
						{
							callbackPurchase(PURCHASE_RESULT_BILLING_UNAVAILABLE);
							callbackPurchase = null;
						}

						GotoAddGoogleAccount();

						AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
					}
					else
					{
						if (callbackPurchase != null)
						{
							callbackPurchase(PURCHASE_RESULT_FAILED);
							callbackPurchase = null;
						}

						AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
					}
				}
				else
				{
					if (callbackPurchase != null)
					{
						callbackPurchase(PURCHASE_RESULT_FAILED);
						callbackPurchase = null;
					}

					AY_GTA.TrackeventIapEnd(purchasingIapKey, GetItemInfo(purchasingIapKey), 0, "purchase", jsonNodeIAP[purchasingIapKey].ToString(), errorMessage);
				}
			}

			// Runs on every branch, even while a dialog is still open.
			purchaseBusying = false;
			CheckPurchaseList();
		}

		private static void OnConsumePurchaseSucceeded(Purchase purchase)
		{
			AY_Debug.Log("AY_Iap OnConsumePurchaseSucceeded: " + purchase);
		}

		private static void OnConsumePurchaseFailed(string error)
		{
			AY_Debug.Log("AY_Iap OnConsumePurchaseFailed: " + error);
		}

		/// <summary>
		/// Called once for each restored iOS transaction, between restoreTransactions and
		/// OnRestoreSucceeded. The sku is mapped back to an iap key through iap_id_apple.
		/// </summary>
		private static void OnTransactionRestored(string sku)
		{
			AY_Debug.Log("AY_Iap Transaction restored: " + sku);

			string iapKey = GetiapKeyFromKey("iap_id_apple", sku);
			AY_ItemMgr.ResoreItem(iapKey);
			Deliver(iapKey);

			restoreItemCount++;

			AY_GTA.TrackeventIapRestoreDone(iapKey, false, false, string.Empty);
		}

		private static void OnRestoreSucceeded()
		{
			AY_Debug.Log("AY_Iap OnRestoreSucceeded");

			if (callbackRestore != null)
			{
				callbackRestore(true);
				callbackRestore = null;
			}

			// A zero count shows "Nothing to restore." Otherwise the dialog shows success.
			int res = 0;
			if (restoreItemCount <= 0)
			{
				res = 2;
			}

			NotificationRestoreResult(res);
			restoreBusying = false;

			AY_GTA.TrackeventIapRestoreEnd(true, string.Empty);
		}

		private static void OnRestoreFailed(string error)
		{
			AY_Debug.Log("AY_Iap OnRestoreFailed: " + error);

			if (callbackRestore != null)
			{
				callbackRestore(false);
			}

			callbackRestore = null;

			NotificationRestoreResult(1);

			AY_GTA.TrackeventIapRestoreEnd(false, error);

			restoreBusying = false;
		}

		/// <summary>
		/// After 0.5 seconds, if a type 2 purchase is still busy, queries the inventory to find out
		/// whether the purchase went through. The PURCHASE branch of OnQueryInventorySucceeded
		/// handles the result.
		/// </summary>
		private static void OnOpenIABDestroyed()
		{
			Action updatePrice = () =>
			{
				if (purchaseBusying && AY_Utils.GetTargetType() == 2)
				{
					UpdatePrice(QUERY_INVENTORY_FOR_PURCHASE);
				}
			};

			Private.AY_Helper.PerformWithDelay(0.5f, updatePrice, 1);
		}

		/// <summary>
		/// Code 0 shows success, 1 failure and 2 nothing to restore. Any other value keeps the
		/// failure text.
		/// </summary>
		private static void NotificationRestoreResult(int statusCode)
		{
			string title = "Restore";
			string message = "Restore failed!";
			string positiveText = "OK";

			if (statusCode == 0)
			{
				message = "Restore succeeded!";
			}
			else if (statusCode == 1)
			{
				message = "Restore failed!";
			}
			else if (statusCode == 2)
			{
				message = "Nothing to restore.";
			}

			AY_Utils.OpenAlertDialog(title, message, positiveText, null);
		}

		/// <summary>
		/// Handlers are added with +=, so each device Init adds another subscription.
		/// </summary>
		private static void AddEvent()
		{
			OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
			OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
			OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
			OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
			OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
			OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
			OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
			OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
			OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
			OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
			OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
			OpenIABEventManager.openIABDestroyedEvent += OnOpenIABDestroyed;
		}

		/// <summary>
		/// Picks the product id field and store name from the target type, falling back to the
		/// Apple store for unknown types. Only keys that have that field get mapped.
		/// </summary>
		private static void MapSku()
		{
			string store = OpenIAB_iOS.STORE;
			if (AY_Utils.GetTargetType() == 1)
			{
				AY_Debug.Log("AY_Iap MapSku for apple store.");
				productIdField = "iap_id_apple";
				store = OpenIAB_iOS.STORE;
			}
			else if (AY_Utils.GetTargetType() == 2)
			{
				AY_Debug.Log("AY_Iap MapSku for google play.");
				productIdField = "iap_id_google";
				store = OpenIAB_Android.STORE_GOOGLE;
			}
			else if (AY_Utils.GetTargetType() == 3)
			{
				AY_Debug.Log("AY_Iap MapSku for amazon app store.");
				productIdField = "iap_id_amazon";
				store = OpenIAB_Android.STORE_AMAZON;
			}
			else
			{
				AY_Debug.Log("AY_Iap MapSku for apple store.");
				productIdField = "iap_id_apple";
				store = OpenIAB_iOS.STORE;
			}

			foreach (string iapKey in jsonNodeIAP.Keys)
			{
				if (jsonNodeIAP[iapKey][productIdField] != null)
				{
					OpenIAB.mapSku(iapKey, store, (string)jsonNodeIAP[iapKey][productIdField]);
				}
			}
		}

		/// <summary>
		/// Builds OpenIAB options for the single store matching the target type. The Google branch
		/// passes googlePublicKey in storeKeys. Inventory is queried separately, through
		/// UpdatePrice in OnBillingSupported.
		/// </summary>
		private static void InitOpenIAB()
		{
			if (setupBusying) return;
			setupBusying = true;

			options = new Options();

			if (AY_Utils.GetTargetType() == 1)
			{
				options.prefferedStoreNames = new[] { OpenIAB_iOS.STORE };
				options.availableStoreNames = new[] { OpenIAB_iOS.STORE };
			}
			else if (AY_Utils.GetTargetType() == 2)
			{
				options.storeKeys = new Dictionary<string, string>
				{
					{OpenIAB_Android.STORE_GOOGLE, googlePublicKey}
				};
				options.prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
				options.availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE };
			}
			else if (AY_Utils.GetTargetType() == 3)
			{
				options.prefferedStoreNames = new[] { OpenIAB_Android.STORE_AMAZON };
				options.availableStoreNames = new[] { OpenIAB_Android.STORE_AMAZON };
			}
			else
			{
				options.prefferedStoreNames = new[] { OpenIAB_iOS.STORE };
				options.availableStoreNames = new[] { OpenIAB_iOS.STORE };
			}

			options.checkInventory = false;
			options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
			options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

			OpenIAB.enableDebugLogging(true);
			OpenIAB.init(options);
		}

		/// <summary>
		/// Reverse lookup by the current store's productIdField. Returns null when no key matches.
		/// </summary>
		private static string GetKeyByProductId(string productId)
		{
			foreach (string iapKey in jsonNodeIAP.Keys)
			{
				if (jsonNodeIAP[iapKey][productIdField] != null && jsonNodeIAP[iapKey][productIdField].Value == productId)
				{
					return iapKey;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds an {"iap_price": ...} node from the static table's localized_price, with leading
		/// '$' characters trimmed. Example: "$4.99" becomes "4.99".
		/// </summary>
		private static JSONNode GetItemInfo(string iapKey)
		{
			JSONNode info = JSONNode.Parse("{}");
			if (iapKey != null && jsonNodeIAP != null && jsonNodeIAP[iapKey] != null)
			{
				info["iap_price"] = jsonNodeIAP[iapKey]["localized_price"].Value.TrimStart(new char[] { '$' });
			}

			return info;
		}

		/// <summary>
		/// Checks the purchase signature synchronously. A missing purchase, signature or original
		/// JSON reports false.
		/// </summary>
		private static void IapPurchaseVerifyGoogle(Purchase purchase, Action<bool> action = null)
		{
			if (purchase == null || string.IsNullOrEmpty(purchase.Signature) || string.IsNullOrEmpty(purchase.OriginalJson))
			{
				if (action != null)
				{
					action(false);
				}

				return;
			}

			if (string.IsNullOrEmpty(googlePublicKey))
			{
				// The key is read again from app config if it is still empty at this point.
				googlePublicKey = AY_Data.GetString("appcfg", "google_key", string.Empty);
			}

			// The signed data is the UTF-8 bytes of OriginalJson. The signature and the public key
			// are base64 text, and Convert.FromBase64String throws FormatException if either is
			// malformed.
			byte[] signedData = System.Text.Encoding.UTF8.GetBytes(purchase.OriginalJson);
			byte[] signatureData = System.Convert.FromBase64String(purchase.Signature);
			byte[] publicKeyData = System.Convert.FromBase64String(googlePublicKey);

			bool isGood = Private.AY_CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(signedData, signatureData, publicKeyData);
			if (action != null)
			{
				action(isGood);
			}
		}

		/// <summary>
		/// Verifies an iOS receipt with the store service and reports 0 for a new purchase, 2 for a
		/// purchase whose date differs from its original date, and 1 for everything else.
		/// </summary>
		private static void IapPurchaseVerifyIOS(Purchase purchase, Action<int> action = null)
		{
			if (purchase == null || string.IsNullOrEmpty(purchase.Receipt))
			{
				if (action != null)
				{
					action(1);
				}

				return;
			}

			int isSandbox = AY_Data.GetInt("sys", "sandbox", 0);
			// The sandbox flag in sys data selects the sandbox or production endpoint.
			string url = isSandbox > 0 ? "https://sandbox.itunes.apple.com/verifyReceipt" : "https://buy.itunes.apple.com/verifyReceipt";
			string body = string.Format("{{\"receipt-data\": \"{0}\"}}", purchase.Receipt);

			Private.AY_Helper.NetworkHelper(url, body, (WWW www) =>
			{
				AY_Debug.Log("IapPurchaseVerifyIOS\n" + " text: " + www.text + "\n error: " + www.error);

				// Stays 1 on a network error, a missing field or a failed check.
				int status = 1;

				if (string.IsNullOrEmpty(www.error))
				{
					JSONNode json = JSONNode.Parse(www.text);
					if (json != null && json["status"] != null && json["status"].AsInt == PURCHASE_RESULT_SUCCESSED
						&& json["receipt"]["purchase_date_ms"] != null && json["receipt"]["product_id"] != null && json["receipt"]["original_purchase_date_ms"] != null)
					{
						string purchaseDataMsValue = json["receipt"]["purchase_date_ms"].Value;
						string originalpurchaseDataMsValue = json["receipt"]["original_purchase_date_ms"].Value;
						long purchaseDataMs = 0;
						// A purchase_date_ms that fails to parse stays 0. It then falls far
						// outside the time window, so the status stays 1.
						long.TryParse(purchaseDataMsValue, out purchaseDataMs);
						string productId = json["receipt"]["product_id"].Value;
						string iapKey = GetiapKeyFromKey("iap_id_apple", purchase.Sku);

						// The purchase must be within 604800 seconds (seven days) of now, in
						// either direction. Example: 1000000000000 ms is 1000000000 s, and at
						// 1000100000 s the gap of 100000 passes. The receipt's product id must
						// also equal the configured id for the key.
						if (Mathf.Abs((float)(AY_Utils.GetUtcDtSec() - purchaseDataMs / 1000L)) < 604800f &&
							productId == GetIapConstData(iapKey, productIdField))
						{
							// Equal purchase and original purchase dates give 0. Different dates
							// give 2, which callers track as a restore.
							if (purchaseDataMsValue == originalpurchaseDataMsValue)
							{
								status = 0;
							}
							else
							{
								status = 2;
							}
						}
					}
				}

				if (action != null)
				{
					action(status);
				}

			}, null);
		}
	}
}
