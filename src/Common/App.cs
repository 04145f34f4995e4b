/*
 * Lazily created plain singleton holding the shared GameLoop reference and the current bonus and
 * gift types. Callers reach GameLoop through main, so main must be set before they call.
 */
using UnityEngine;
using System;

namespace Common
{
    public class App
    {
        public GameLoop main;
        private static App instance;
        public static DateTime startPlayTime;
        public static int BONUS_TYPE = Constant.BONUS_MONEY;
        public static int GIFT_TYPE = Constant.GIFT_MONEY_SESSION;

        public static App GetInstance()
        {
            if (instance == null)
            {
                instance = new App();
            }
            return instance;
        }
    }
}
