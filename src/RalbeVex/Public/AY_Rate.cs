/*
 * Runs a caller's action only when AY_AdsUtils.AdTagShouldShow allows the given tag in the "ar"
 * group. It first stores the current UTC time under sys/last_ad_ar_time.
 */
using UnityEngine;
using System;
using RalbeVex.Private;

namespace RalbeVex.Public
{
    public class AY_Rate : MonoBehaviour
    {
        


        public static void SetShowRateTime()
        {
            // Time stored as DateTime.ToString text and saved at once.
            AY_Data.SetString("sys", "last_ad_ar_time", DateTime.UtcNow.ToString(),true);
        }

        public static void Show(string arTag, Action action)
        {
            if (ShouldShow(arTag))
            {
                SetShowRateTime();
                action();
            }
        }

        public static bool ShouldShow(string arTag = "default")
        {
            return AY_AdsUtils.AdTagShouldShow("ar", arTag);
        }


    }
}
