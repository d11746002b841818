/*
 * Registers int callbacks under increasing ids and fires each one once, when OnPositive (result 0)
 * or OnNegative (result 1) receives its id as a string. The static constructor creates a
 * GameObject named by unityReceiver carrying this component on first use of the class. Awake keeps
 * the first instance alive across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalbeVex.Private
{
    public class AY_ShareHelper : MonoBehaviour
    {
        public static string unityReceiver = "AY_ShareHelper";

        private static AY_ShareHelper instance;

        private static Dictionary<string, System.Action<int>> actionsDic = new Dictionary<string, System.Action<int>>();
        private static int actionId = 0;

        static AY_ShareHelper()
        {
            if (AY_ShareHelper.instance == null)
            {
                new GameObject(AY_ShareHelper.unityReceiver, typeof(AY_ShareHelper));
            }
        }

        public static int AddAction(System.Action<int> action)
        {
            if (action != null)
            {
                AY_ShareHelper.actionId++;
                // The key is the id as a decimal string, the form the result handlers receive. A
                // null action is rejected with -1 and uses no id.
                AY_ShareHelper.actionsDic[AY_ShareHelper.actionId.ToString()] = action;

                return actionId;
            }
            else
            {
                return -1;
            }
        }

        private void Awake()
        {
            if (AY_ShareHelper.instance != null)
            {
                // Removes only this duplicate component, not its GameObject.
                Destroy(this);
                return;
            }

            AY_ShareHelper.instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        private void OnNegative(string id)
        {
            Debug.Log("OnNegative: id: " + id);

            if (id != null && actionsDic.ContainsKey(id))
            {
                if (actionsDic[id] != null)
                {
                    actionsDic[id].Invoke(1);
                }

                // Removed after invoking, so each callback fires at most once; unknown or repeated
                // ids are ignored.
                actionsDic.Remove(id);
            }
        }

        private void OnPositive(string id)
        {
            Debug.Log("OnPositive: id: " + id);

            if (id != null && actionsDic.ContainsKey(id))
            {
                if (actionsDic[id] != null)
                {
                    actionsDic[id].Invoke(0);
                }

                actionsDic.Remove(id);
            }
        }
    }
}
