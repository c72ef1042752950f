/*
 * Process-wide entry point: a static Instance holds the current game, which a new game or a load
 * replaces, along with the app's persistent data path and helpers for ore prices and number
 * formatting. The Instance is created when the class is first used, and its constructor already
 * starts a fresh game, so LoadGame is what swaps in saved data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class GlobalLogic
    {
        public static GlobalLogic Instance = new GlobalLogic();

        public GameModel Game;

        public string MainPath;

        public GlobalLogic()
        {
            this.Game = GameModel.CreateNew();

            this.MainPath = Application.persistentDataPath;

        }

        /// <summary>
        /// Queries GameModel on every read; nothing is cached.
        /// </summary>
        public bool GameExists => GameModel.SaveExists();

        public void LoadGame()
        {
            this.Game = GameModel.Load();
        }

        public void NewGame()
        {
            this.Game = GameModel.CreateNew();
        }

        /// <summary>
        /// Each ore tier doubles the price of the one before, from 1 for Carbon to 128 for Diamond;
        /// unknown types are worth 0.
        /// </summary>
        public int GetOreValue(OreTypes type)
        {
            switch (type)
            {
                case OreTypes.Carbon:
                    return 1;
                case OreTypes.Silicon:
                    return 2;
                case OreTypes.Iron:
                    return 4;
                case OreTypes.Copper:
                    return 8;
                case OreTypes.Silver:
                    return 16;
                case OreTypes.Gold:
                    return 32;
                case OreTypes.Platinum:
                    return 64;
                case OreTypes.Diamond:
                    return 128;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inserts a comma every three digits by walking the digits right to left into a reversed
        /// string and then reversing it; e.g. 1234567 becomes "765,432,1" and then "1,234,567".
        /// Values below 1000, including all negatives, return unchanged.
        /// </summary>
        public string Beautify(int value)
        {
            if (value < 1000)
                return value.ToString();

            var digits = value.ToString();

            var reversed = string.Empty;

            string result = string.Empty;

            int count = 0;

            for (int i = digits.Length - 1; i > -1; i--)
            {
                // A comma is added only before another digit, so none lands at either end.
                if (count == 3)
                {
                    reversed += ",";

                    count = 0;
                }

                reversed += digits.Substring(i, 1);

                count++;
            }

            for (int i = reversed.Length - 1; i > -1; i--)
            {
                result += reversed.Substring(i, 1);
            }

            if (result.StartsWith(","))
                result.Remove(0, 1);

            return result;
        }
    }

}
