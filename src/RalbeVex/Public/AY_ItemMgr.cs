/*
 * Keeps item counts and turns goods into items. The static constructor parses a JSON goods table
 * from resources into a dictionary keyed by goods id. Each entry names a source item and count to
 * pay, and a destination item and count to grant. BuyItem sends store goods through
 * AY_IAPMgr.Purchase, and exchanges owned source items for the rest through ConsumeItem and
 * ReceiveItem. Counts live in AY_Data under the apprecorder group, with a per-item default from
 * appparams. ReceiveItem also reports to AY_GTA and dispatches EVENT_RECEIVE_ITEM.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalbeVex.Private;

namespace RalbeVex.Public
{	
	public static class AY_ItemMgr
    {
        /// <summary>
        /// Resource path handed to AY_File.ReadFromResources by the static constructor.
        /// </summary>
        private const string itemFilePath = "Data/goods";
        /// <summary>
        /// AY_Data group that holds every item count read by GetItemCount and written by
        /// SetItemCount.
        /// </summary>
        private const string APP_RECORDER = "apprecorder";

        /// <summary>
        /// Field names read from each goods entry while the table is loaded.
        /// </summary>
        private const string SOURCE_ITEM = "source_item";
        private const string DEST_ITEM   = "dest_item";
        private const string SOURCE_COUNT = "source_count";
        private const string DEST_COUONT  = "dest_count";
        /// <summary>
        /// Event raised by ReceiveItem; its payload is a JSON object with item_id, item_count and
        /// item_source.
        /// </summary>
        public const string EVENT_RECEIVE_ITEM = "event_receive_item";
        /// <summary>
        /// Source codes passed to ReceiveItem and on to AY_GTA.TrackeventItemGot. BuyItem uses
        /// purchase or exchange, ResoreItem uses restore, AY_Redeem uses redeem, and GIVEN is the
        /// default.
        /// </summary>
        public const int GET_ITEM_SOURCE_PURCHASE = 1;
        public const int GET_ITEM_SOURCE_RESTORE = 2;
        public const int GET_ITEM_SOURCE_GIVEN = 3;
        public const int GET_ITEM_SOURCE_EXCHANGE = 4;
        public const int GET_ITEM_SOURCE_REDEEM = 5;

        private static SimpleJSON.JSONNode jsonNodeItem;
        
        /// <summary>
        /// One row of the goods table. With isIAP equal to 1 the goods are bought through
        /// AY_IAPMgr; any other value means paying sourceCount of sourceItem.
        /// </summary>
        private class Goods
        {
            public string goodsId; 
            public int isIAP; 
            public string sourceItem; 
            public string destItem;
            public int sourceCount; 
            public int destCount;
        }

        /// <summary>
        /// Goods by id, filled once by the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, Goods> goodsDic;

		/// <summary>
		/// Runs before the first use of the class. A non-numeric is_iap makes int.Parse throw,
		/// which aborts loading the table.
		/// </summary>
		static AY_ItemMgr()
		{
            jsonNodeItem =SimpleJSON.JSONNode.Parse(AY_File.ReadFromResources(itemFilePath)); 
            goodsDic = new Dictionary<string, Goods>();
            foreach (string goodsId in jsonNodeItem.Keys)
            {
                Goods goodsTmp = new Goods();
                goodsTmp.goodsId = goodsId;                
                goodsTmp.isIAP = int.Parse(jsonNodeItem[goodsId]["is_iap"].Value);
                goodsTmp.sourceItem = jsonNodeItem[goodsId][SOURCE_ITEM].Value;
                goodsTmp.destItem = jsonNodeItem[goodsId][DEST_ITEM].Value;
                // A count that fails TryParse is not assigned, so it keeps the field default of 0.
                int tmpCount = 0;
                
                if (Int32.TryParse(jsonNodeItem[goodsId][SOURCE_COUNT].Value,out tmpCount))
                {
                    goodsTmp.sourceCount = tmpCount;
                }

                if (Int32.TryParse(jsonNodeItem[goodsId][DEST_COUONT].Value, out tmpCount))
                {
                    goodsTmp.destCount = tmpCount;
                }

                goodsDic.Add(goodsId, goodsTmp);
            }
		}

        /// <summary>
        /// 获得物品的数量
        /// </summary>
        /// <returns>The item count.</returns>
        /// <param name="itemId">Item identifier.</param>
        public static int GetItemCount(string itemId)
        {
            // Uses the stored count when one exists, else the appparams value under
            // "iap_vd_<itemId>", else 0. For example, itemId "coin" with no record and an
            // appparams default of 50 returns 50.
            return AY_Data.GetInt(APP_RECORDER, itemId, AY_Data.GetInt("appparams", GetItemDefaultKey(itemId), 0));
        }		

        /// <summary>
        /// 获取商品id的数量
        /// </summary>
        public static int GetGoodCountByID(string goodsId, int def = 0)
        {		
            // Returns the amount the goods grant (destCount), not an owned count; unknown ids give
            // def.
            if(goodsDic.ContainsKey(goodsId)){
                return goodsDic[goodsId].destCount;
            }
            return def;
        }

        public static string GetDestItemByID(string goodsId)
        {
            if (goodsDic.ContainsKey(goodsId)) {
                return goodsDic[goodsId].destItem;
            }
            // Unknown goods ids give null.
            return null;
        }
		
		/// <summary>
		/// 设置物品数量
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		public static void SetItemCount(string itemId, int count, bool saveNow = true)
		{
			// Overwrites the stored count; saveNow is passed straight to AY_Data.
			AY_Data.SetInt(APP_RECORDER, itemId, count, saveNow);
		}
		
		/// <summary>
		/// 购买道具
		/// </summary>
        public static void BuyItem(string goodsId, Action<int> callback)
		{
            // The callback receives 1 for unknown goods, 11 when too few source items are owned, 0
            // after an exchange, or the store's own result for store goods.
            AY_Debug.Log("AY_ItemMgr BuyItem: goodsId " + goodsId);
            if (!goodsDic.ContainsKey(goodsId))
            {
                if (callback != null)
                {
                    callback(1);
                }
                return ;
            }
            Goods goods = goodsDic[goodsId];
            if (goods.isIAP == 1)
            {
                // On a purchase result of 0, the items are granted before the callback runs; any
                // other result is passed on and nothing is granted.
                AY_IAPMgr.Purchase(goods.goodsId, (ret) =>
                {
                    if (ret == 0)
                    {
                        ReceiveItem(goods.destItem, goods.destCount, null, GET_ITEM_SOURCE_PURCHASE);
                        if (callback != null)
                        {
                            callback(ret);
                        }
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback(ret);
                        }
                    }
                });
            }
            else
            {
                // Example: goods cost 100 of a source item. With 80 owned the callback gets 11 and
                // nothing changes. With 150 owned, 50 remain and destCount of destItem is added.
                int curCount = GetItemCount(goods.sourceItem);
                if (curCount < goods.sourceCount)
                {
                    if (callback != null)
                    {
                        callback(11);
                    }
                }
                else
                {
                    // ConsumeItem rejects a count of 0 without changing anything, so goods with a
                    // sourceCount of 0 still grant their items here.
                    ConsumeItem(goods.sourceItem, goods.sourceCount, null);
                    ReceiveItem(goods.destItem, goods.destCount, null, GET_ITEM_SOURCE_EXCHANGE);
                    if (callback != null) { 
                        callback(0);
                    }
                }
            }            
		}
		
		/// <summary>
		/// 消耗物品
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		/// <param name="count">Count.</param>
		public static void ConsumeItem(string itemId, int count, Action<bool> callback)
		{
            // A zero or negative count is refused with false and stores nothing.
            if (count <= 0)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            int curCount = GetItemCount(itemId);
            if (curCount < count)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
			// Saved at once through SetItemCount's default saveNow, then reported as item use.
			SetItemCount(itemId, curCount - count);
			AY_GTA.TrackeventItemUse(itemId, count);

            if (callback != null)
            {
                callback(true);
            }
		}
		
		/// <summary>
		/// 得到物品
		/// </summary>
		/// <param name="itemId">Item identifier.</param>
		/// <param name="count">Count.</param>
        public static void ReceiveItem(string itemId, int count, Action<bool> callback, int source = GET_ITEM_SOURCE_GIVEN)
		{
            AY_Debug.Log(string.Format("AY_ItemMgr ReceiveItem itemId:{0} count{1}", itemId, count));
            // A zero or negative count is refused: no store, no tracking and no event.
            if (count <= 0)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
			// Read-modify-write on top of GetItemCount. With no record, an appparams default of 50
			// and count 10, the stored value becomes 60.
			SetItemCount(itemId, GetItemCount(itemId) + count);					
			AY_GTA.TrackeventItemGot(itemId, count, source);

            // Payload for EVENT_RECEIVE_ITEM, built after the new count is saved, so listeners can
            // read the updated count.
            SimpleJSON.JSONNode itemInfo = SimpleJSON.JSONNode.Parse("{}");
            itemInfo["item_id"] = itemId;
            itemInfo["item_count"].AsInt = count;
            itemInfo["item_source"].AsInt = source;
            AY_EventDispatcher.Instance.Dispatch(EVENT_RECEIVE_ITEM, itemInfo);
            
            if (callback != null)
            {
                callback(true);
            }
		}

        /// <summary>
        /// 恢复购买道具
        /// </summary>
        public static void ResoreItem(string goodsId)
        {
            // Adds destCount of destItem for a known goods id on each call; unknown ids are
            // ignored.
            AY_Debug.Log("AY_ItemMgr ResoreItem: goodsId " + goodsId);
            if (!goodsDic.ContainsKey(goodsId))
            {
                return;
            }
            Goods goods = goodsDic[goodsId];
            ReceiveItem(goods.destItem, goods.destCount, null, GET_ITEM_SOURCE_RESTORE);
        }

        public static void Restore(Action<bool> callback)
        {
            // Passes the callback straight to AY_IAPMgr.Restore.
            AY_IAPMgr.Restore(callback);
        }

		private static string GetItemDefaultKey(string itemId)
		{
			// Key in the appparams group that holds an item's starting count.
			return string.Format("iap_vd_{0}", itemId);
		}
	}
}
