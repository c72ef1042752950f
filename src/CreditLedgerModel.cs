/*
 * Keeps a credit balance together with a log of every change applied through Add.
 */
using System;
using System.Collections.Generic;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class CreditLedgerModel
    {
        public int Balance;
        public List<Transaction> History = new();

        /// <summary>
        /// Amounts may be negative for spending; no balance check happens here, so callers use
        /// CanAfford first or the balance can drop below zero.
        /// </summary>
        public void Add(int amount, string description, float timestamp)
        {
            this.Balance += amount;

            this.History.Add(new Transaction
                {
                    Description = description,
                    Amount = amount,
                    Timestamp = timestamp
                }
            );
        }

        /// <summary>
        /// A cost equal to the balance counts as affordable.
        /// </summary>
        public bool CanAfford(int cost)
        {
            return Balance >= cost;
        }

        [Serializable]
        public struct Transaction
        {
            public string Description;
            public int Amount;
            public float Timestamp;
        }
    }
}
