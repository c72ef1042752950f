/*
 * Player ship state: location and rotation from the base class, flight status, the upgradable
 * parts, and weapon and shield values.
 */
using System;

using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class ShipModel : LocatableObjectModel
    {
        public ShipStati Status;

        public MiningLaserModel MiningLaser;
        public EngineModel Engine;
        public ArmorModel Armor;
        public CargoModel Cargo;
        public HullModel Hull;

        public float FireRate;
        public int FireDamage;
        public bool ShieldsOn;
        public int ShieldsAmount;

        /// <summary>
        /// A new ship sits at the origin in FreeFlight with shields off and at 0. Each part comes
        /// from its own CreateNew, with the mining laser and hull at level 1. Firing starts at
        /// damage 1 and a FireRate of 0.33.
        /// </summary>
        public static ShipModel CreateNew()
        {
            return new ShipModel
            {
                Engine = EngineModel.CreateNew(),
                RotZ = 0,
                ShieldsAmount = 0,
                ShieldsOn = false,
                X = 0,
                Y = 0,
                Status = ShipStati.FreeFlight,
                Cargo = CargoModel.CreateNew(),
                MiningLaser = MiningLaserModel.CreateNew(),
                Hull = HullModel.CreateNew(),
                Armor = ArmorModel.CreateNew(),
                FireDamage = 1,
                FireRate = .33f
            };
        }
    }
}
