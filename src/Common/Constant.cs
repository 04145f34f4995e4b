/*
 * Holds shared numeric ids, a milliseconds-per-second factor, timing values and the table of
 * character display names. The button ids feed ButtonProcessor.ProcessButton, and the bonus and
 * gift ids supply App's defaults. SECOND turns Time.deltaTime into milliseconds for the countdown
 * timers.
 */
using UnityEngine;

namespace Common
{
    public static class Constant
    {
        #region constant
        // single touch button
        public const int BUTTON_PLAY = 1;
        /// <summary>
        /// These ids must stay distinct, since ProcessButton uses them as case labels.
        /// </summary>
        public const int BUTTON_RATE = 2;
        public const int BUTTON_PAUSE = 3;
        public const int BUTTON_SOUNDON = 4;
        public const int BUTTON_SOUNDOFF = 5;
        public const int BUTTON_RESUME = 6;
        public const int BUTTON_RETRY = 7;

        // bonus type
        public const int BONUS_MONEY = 1;
        public const int BONUS_CHAR = 2;

        // gift type
        public const int GIFT_MONEY_FIRST = 1;
        /// <summary>
        /// App.GIFT_TYPE starts with this value.
        /// </summary>
        public const int GIFT_MONEY_SESSION = 2;
        public const int GIFT_CHAR = 3;
        public const int GIFT_VIDEO = 4;
        public const int GIFT_RANDOM = 5;

        /// <summary>
        /// These are static rather than const, so they can be reassigned at run time. Every timer
        /// multiplies deltaTime by SECOND, so changing it rescales all of them.
        /// </summary>
        public static float SECOND = 1000;
        public static float TIMEFRAME = 450;
        public static float TIMEFRAMEMAX = 600;

        

        /// <summary>
        /// Display names in a fixed order; any lookup by position depends on that order.
        /// </summary>
        public static string[] CharName = { "Muscules",
"Warrior Princess",
"Ares",
"Hermes","Forest Goddess","Matchmaker","Caesar","Athena","Sea God","Icarus","Hades","Medusa","Cyclops","Minotaur","Angel","Demon","Orc","Knight","Wizard","Rogue","Elven Archer","Lord Beard","Lady Blonde","Sparta","Afro Guy","Ballerina","Cowboy Senior","Farmer","Firefighter","Game Artist","Hoodlum","Mei Mei","Nadeshiko","Otaku","Professor","Putri","Schoolgirl","Senpai","Meng","Vala","Hoody","Takeru","Mummy","Vampire","Jiangshi","Zombie","Frankenstein","Werewolf","Santa","Snowman","Gingerboy","Robot cat","Lazy Boy","Cute Girl","Rich Boy","Big Bully","Digital Idol","Pretty Sailor","Naburo","Straw Hat","Shinigami","Electric Mouse","Batboy","Amazing Soldier","Green Giant","Hammer God","Ironboy","Sexy Spy","Sharpshooter","Spiderboy","Win Monkey","Eric","Kanna","Tole","Coco","Yogie Bear","Ranger Aspen","Ranger Birch","Ranger Cedar","Ranger Dune","Ranger Ember","Ranger Frost","Ranger Grove","Ranger Harbor","Ranger Iris"};

        #endregion
    }
}
